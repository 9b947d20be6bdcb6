/*
 * Keeps one shared running total of elapsed time, created on first access to Singleton. Initialize
 * resets it to zero, each Update adds the frame delta, and Seconds returns the sum.
 */
namespace Wave_me
{
    public class Timer
    {
        // Singleton
        private static Timer _mSingleton;

        private float _mTime;
        private Timer() { }

        public void Initialize()
        {
            _mTime = 0;
        }

        public float Seconds
        {
            get { return _mTime; }
        }

        public static Timer Singleton
        {
            get
            {
                if (_mSingleton == null)
                {
                    _mSingleton = new Timer();
                }
                return _mSingleton;
            }
        }

        public void Update(float _Dt)
        {
            _mTime += _Dt;
        }
    }
}
