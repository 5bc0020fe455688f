// Stand-in for DevExpress.XtraScheduler (DevExpress is not served here): the log window declares these but shows none.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraScheduler
{
    public class DateNavigator : Control
    {
    }

    public class SchedulerStorage : Component, ISupportInitialize
    {
        public SchedulerStorage(IContainer container)
        {
            container?.Add(this);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
