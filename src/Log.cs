using System;

namespace DRAVEVIO.Robotics.Paint.Logging
{
    public static class Log
    {
        #region Exception

        // a failed step is written to standard error; the caller goes on
        public static void Exception(Exception ex)
        {
            Console.Error.WriteLine(ex);
        }

        #endregion
    }
}
