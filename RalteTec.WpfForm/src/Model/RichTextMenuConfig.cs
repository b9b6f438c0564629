/*
 * Records whether the rich-text bubble menu is locked and where, through plain properties over
 * private fields. It is stored in OtherUIConfigModel.RichMenuConfig, and a new instance starts
 * unlocked at 0,0.
 */
namespace RalteTec.WpfForm.Model
{
    public class RichTextMenuConfig
    {
        private bool islock = false;
        private double x;
        private double y;

        public bool IsLockLocation {
            get {
                return islock;
            }
            set {
                islock = value;
            }
        }

        public double LockX {
            get {
                return x;
            }
            set {
                x = value;
            }
        }

        public double LockY {
            get {
                return y;
            }
            set {
                y = value;
            }
        }
    }
}
