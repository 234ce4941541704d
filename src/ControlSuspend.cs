/*
 * Keeps a single flag that callers use to guard against re-entry: a caller can test it, set it,
 * clear it, or test and set it in one step.
 */
namespace Eisei {
    public class ControlSuspend {
        bool suspend;


        /// <summary>
        /// Test-and-set: returns false and raises the flag on the first call; every later call
        /// returns true until Resume clears it.
        /// </summary>
        public bool CheckAndSuspend {
            get {
                if (suspend) {
                    return true;
                }
                suspend = true;
                return false;
            }
        }


        public bool Check {
            get {
                return suspend;
            }
        }


        public void Resume() {
            suspend = false;
        }


        public void Suspend() {
            suspend = true;
        }
    }
}
