using System.Collections.Generic;

namespace Dispatcher.Xaml.PersonalArea
{
    /// <summary>
    /// The customer's personal area: a login still in progress and the payment templates saved
    /// in this session.
    /// </summary>
    public class PersonalAreaSession
    {
        public string PendingLogin { get; set; }
        public Dictionary<string, int> Templates { get; } = new Dictionary<string, int>();

        public void ClearLoginTasks()
        {
            PendingLogin = null;
        }

        public void Clear()
        {
            ClearLoginTasks();
            Templates.Clear();
        }
    }
}
