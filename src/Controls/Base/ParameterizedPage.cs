namespace Dispatcher.Controls.Base
{
    /// <summary>
    /// A page given its parameter before it is shown.
    /// </summary>
    public class ParameterizedPage<T> : Page
    {
        public T PageParameter { get; set; }
    }
}
