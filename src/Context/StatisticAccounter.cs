/*
 * Records a statistic only by writing one info-level log line with its type, id and amount.
 */
using Garvifen.BusinessObjects.Statistic;
using log4net;

namespace Dispatcher.Context
{
    public class StatisticAccounter
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(StatisticAccounter));

        public void Add(StatisticTypes type, int id, decimal amount)
        {
            Logger.InfoFormat("{0} #{1} {2}", type, id, amount);
        }
    }
}
