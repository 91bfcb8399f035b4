/*
 * Wraps calls to NorsavoWebService for the UI services and turns their CommonResult replies into
 * ResponseResult objects that carry either Data or an ErrorInfo. The Request and RequestWithParam
 * helpers run a delegate on a new task and turn any exception into a result with the ConnectErr
 * code. HandleResultWithIntReturn, HandleResultWithNoReturn and HandleErrorResult then map a code
 * to an error, using a fixed connection message for ConnectErr and the server's ErrorMsg for other
 * codes. Call does both steps in one method. The CallBack methods report an error differently, by
 * invoking a callback with a RequestErrorMessage.
 */
using System;
using System.Threading.Tasks;
using Norsavo.LabManageSystem.UI.WebServices;
using Norsavo.LabManageSystem.UI.Model;
using Norsavo.LabManageSystem.UI.Messages;

namespace Norsavo.LabManageSystem.UI.Services
{
    public class WebServiceBase
    {
        /// <summary>
        /// A new client is built on every call, so no client object is shared between requests.
        /// </summary>
        protected NorsavoWebService CreateWebService()
        {
            return new NorsavoWebService();
        }

        /// <summary>
        /// 回调触发错误
        /// </summary>
        /// <param name="module"></param>
        /// <param name="msg"></param>
        /// <param name="callBack"></param>
        public void CallBackServerError(string module, string msg, Action<RequestErrorMessage> callBack)
        {

            // The message always carries ResultCode.ServerError. callBack runs synchronously,
            // before this method returns, and a null callBack throws at Invoke.
            RequestErrorMessage resultMsg = new RequestErrorMessage();
            resultMsg.Code = ResultCode.ServerError;
            resultMsg.Module = module;
            resultMsg.Message = msg;
            callBack.Invoke(resultMsg);
        }

        /// <summary>
        /// 回调触发错误
        /// </summary>
        /// <param name="module"></param>
        /// <param name="msg"></param>
        /// <param name="callBack"></param>
        public void CallBackCustomError(string module, string msg, Action<RequestErrorMessage> callBack)
        {

            // Builds a message identical in shape to CallBackServerError's, with the ServerError
            // code; only module and msg come from the caller.
            RequestErrorMessage resultMsg = new RequestErrorMessage();
            resultMsg.Code = ResultCode.ServerError;
            resultMsg.Module = module;
            resultMsg.Message = msg;
            callBack.Invoke(resultMsg);
        }

        /// <summary>
        /// 创建服务错误对象
        /// </summary>
        /// <param name="errTitle"></param>
        /// <param name="errDetail"></param>
        /// <returns></returns>
        internal ErrorInfo CreateServiceErrorInfo(string errTitle, string errDetail)
        {
            // Call uses this for thrown exceptions, with the exception message as errDetail.
            return new ErrorInfo { ErrorDetail = errDetail, ErrorTitle = errTitle };
        }

        protected ResponseResult<int> HandleResultWithIntReturn(CommonResultOfInt32 result, string errorTitle)
        {
            ResponseResult<int> results = new ResponseResult<int>();
            // With Code Success and Data 3, the result has Data 3 and no Error. ConnectErr gives
            // the fixed connection message under errorTitle and drops the server's ErrorMsg. Any
            // other code passes ErrorMsg through as the detail. On an error Data stays 0, so a 0
            // in Data does not by itself mean success.
            if (result.Code == ResultCode.Success)
            {
                results.Data = result.Data;
            }
            else if (result.Code == ResultCode.ConnectErr)
            {
                results.Error = new ErrorInfo { ErrorDetail = "服务器连接异常，请联系管理员", ErrorTitle = errorTitle };
            }
            else
            {
                results.Error = new ErrorInfo { ErrorDetail = result.ErrorMsg, ErrorTitle = errorTitle };
            }
            return results;
        }

        protected ResponseResult HandleResultWithNoReturn(CommonResult result, string errorTitle)
        {
            ResponseResult results = new ResponseResult();
            // On success the result is returned with Error left unset, which is the only sign of
            // success here.
            if (result.Code != ResultCode.Success)
            {
                if (result.Code == ResultCode.ConnectErr)
                {
                    results.Error = new ErrorInfo { ErrorDetail = "服务器连接异常，请联系管理员", ErrorTitle = errorTitle };
                }
                else
                {
                    results.Error = new ErrorInfo { ErrorDetail = result.ErrorMsg, ErrorTitle = errorTitle };
                }
            }
            return results;
        }

        public ErrorInfo HandleErrorResult(ResultCode code, string errorTitle, string errorMsg)
        {
            // Uses the same mapping as the two Handle methods, but takes the code and message
            // separately so Call can use it with any CommonResult subtype R.
            if (code == ResultCode.ConnectErr)
            {
                return new ErrorInfo { ErrorDetail = "服务器连接异常，请联系管理员", ErrorTitle = errorTitle };
            }
            return new ErrorInfo { ErrorDetail = errorMsg, ErrorTitle = errorTitle };
        }

        /// <summary>
        /// Runs the call on a worker task and maps its result: Data from the reply on success,
        /// otherwise an Error under errorTitle, also when the call throws.
        /// </summary>
        protected async Task<ResponseResult<T>> Call<T, R>(Func<NorsavoWebService, R> call, Func<R, T> data, string errorTitle) where R : CommonResult
        {
            var response = new ResponseResult<T>();
            try
            {
                // The service is created inside the task, so each call gets its own instance and
                // an exception from its constructor is caught like a failed call.
                R result = await Task.Factory.StartNew(() => call(CreateWebService()));
                if (result.Code == ResultCode.Success)
                {
                    // data runs only on success. If it throws, the catch below turns that into an
                    // Error as well.
                    response.Data = data(result);
                }
                else
                {
                    response.Error = HandleErrorResult(result.Code, errorTitle, result.ErrorMsg);
                }
            }
            catch (Exception ex)
            {
                // A thrown exception becomes an Error whose detail is the exception's message, not
                // the fixed connection message that the Request helpers lead to.
                response.Error = CreateServiceErrorInfo(errorTitle, ex.Message);
            }
            return response;
        }

        /// <summary>
        /// Task异步调用辅助方法
        /// 不加try catch 块底层也会自动捕捉异常
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public async Task<T> RequestWithParam<T>(Func<int, T> func, int p) where T : CommonResult, new()
        {
            try
            {
                // With func f and p 5, f(5) runs on a new task and a normal reply is returned
                // unchanged. Any exception, whatever its cause, yields a new T whose Code is
                // ConnectErr and whose other fields keep their defaults, which is why T needs the
                // new() constraint.
                return await Task.Factory.StartNew(() => func.Invoke(p));
            }
            catch (Exception ex)
            {
                return new T { Code = ResultCode.ConnectErr };
            }
        }

        /// <summary>
        /// Task异步调用辅助方法
        /// 不加try catch 块底层也会自动捕捉异常
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func"></param>
        /// <returns></returns>
        public async Task<T> Request<T>(Func<T> func) where T : CommonResult, new()
        {
            try
            {
                // Any exception thrown by func is rethrown at the await and caught below. The
                // caller then gets a result with the ConnectErr code, which maps to the connection
                // error, instead of a reply that never came.
                return await Task.Factory.StartNew(() => func.Invoke());
            }
            catch (Exception ex)
            {
                return new T { Code = ResultCode.ConnectErr };
            }
        }

        /// <summary>
        /// This is the generic form of the int overload: the lambda captures p and passes it to
        /// func unchanged.
        /// </summary>
        public async Task<T> RequestWithParam<T, X>(Func<X, T> func, X p) where T : CommonResult, new()
        {
            try
            {
                return await Task.Factory.StartNew(() => func.Invoke(p));
            }
            catch (Exception ex)
            {
                return new T { Code = ResultCode.ConnectErr };
            }
        }


        public async Task<T> RequestWithParam<T, X, Y>(Func<X, Y, T> func, X p, Y p1) where T : CommonResult, new()
        {
            try
            {
                return await Task.Factory.StartNew(() => func.Invoke(p, p1));
            }
            catch (Exception ex)
            {
                return new T { Code = ResultCode.ConnectErr };
            }
        }

        public async Task<T> RequestWithParam<T, X, Y, Z>(Func<X, Y, Z, T> func, X p, Y p1, Z p2) where T : CommonResult, new()
        {
            try
            {
                return await Task.Factory.StartNew(() => func.Invoke(p, p1, p2));
            }
            catch (Exception ex)
            {
                return new T { Code = ResultCode.ConnectErr };
            }
        }

        /// <summary>
        /// The two-, three- and four-argument overloads follow the same pattern, passing their
        /// arguments to func in the order given.
        /// </summary>
        public async Task<T> RequestWithParam<T, X, Y, Z, A>(Func<X, Y, Z, A, T> func, X p1, Y p2, Z p3, A p4) where T : CommonResult, new()
        {
            try
            {
                return await Task.Factory.StartNew(() => func.Invoke(p1, p2, p3, p4));
            }
            catch (Exception ex)
            {
                return new T { Code = ResultCode.ConnectErr };
            }
        }
    }
}
