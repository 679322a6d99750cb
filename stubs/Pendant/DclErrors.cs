// Stand-in for the controller library's errors and tracing (DRAVEVIO.Robotics.Dcl): GeneralException with
// the controller's return codes, ExceptionHelp as the panel calls it, and NetTrace. Not the product's code.
using System;
using System.Runtime.ExceptionServices;

namespace DRAVEVIO.Robotics.Dcl
{
    /// <summary>Return codes of the controller, the ones its callers test.</summary>
    public enum ReturnCodeRobAPI
    {
        NotFound = -1001,
        ObjectExist = -1002,
        DirIsNotEmpty = -1003,
        VolFull = -1004,
        Timeout = -1005
    }

    /// <summary>A failure reported by the controller; HResult holds its ReturnCodeRobAPI.</summary>
    public class GeneralException : Exception
    {
        public GeneralException(ReturnCodeRobAPI code, string message, Exception inner)
            : base(message, inner)
        {
            HResult = (int)code;
        }//GeneralException
    }//GeneralException

    /// <summary>Trace output of the pendant.</summary>
    public static class NetTrace
    {
        public static void Write(string text)
        {
            Console.Error.Write(text);
        }//Write
    }//NetTrace

    public static class ExceptionHelp
    {
        /// <summary>Rethrows a controller failure, its HResult kept.</summary>
        public static void ReThrowException(object owner, string method, GeneralException ee)
        {
            ExceptionDispatchInfo.Capture(ee).Throw();
        }//ReThrowException

        /// <summary>Throws a GeneralException made from any failure.</summary>
        public static void GenerateException(object owner, string method, Exception e)
        {
            if (e is GeneralException)
                ReThrowException(owner, method, (GeneralException)e);
            throw new GeneralException((ReturnCodeRobAPI)e.HResult, string.Format("{0}.{1}: {2}", owner.GetType().Name, method, e.Message), e);
        }//GenerateException

        /// <summary>Traces a failure that closes an event handler, and returns.</summary>
        public static void HandleException(object owner, string method, Exception e)
        {
            TraceHandledSystemExceptions(owner, method, e, string.Empty);
        }//HandleException

        public static void TraceHandledSystemExceptions(object owner, string method, Exception e)
        {
            TraceHandledSystemExceptions(owner, method, e, string.Empty);
        }//TraceHandledSystemExceptions

        public static void TraceHandledSystemExceptions(object owner, string method, Exception e, string text)
        {
            NetTrace.Write(string.Format("[{0}.{1}] {2} {3}\n", owner.GetType().Name, method, text, e));
        }//TraceHandledSystemExceptions
    }//ExceptionHelp
}
