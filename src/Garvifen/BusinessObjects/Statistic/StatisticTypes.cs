/*
 * Kinds of statistic event; only a new service is defined.
 */
namespace Garvifen.BusinessObjects.Statistic
{
    public enum StatisticTypes
    {
        NewService
    }
}
