// Stand-in for PayBuild.PayBuildPayManage (billing module): no billing service here, so nothing is ever paid.
using System;

namespace PayBuild
{
    public class PayBuildPayManage
    {
        /// <summary>
        /// The billing service in use; a test may put a paying one of its own here.
        /// </summary>
        public static PayBuildPayManage Instance = new PayBuildPayManage();

        /// <summary>
        /// Asks to pay for payCode; the callback gets "Success" when paid. This one answers "Fail" at once.
        /// </summary>
        public virtual void Pay(int payCode, Action<string> callback)
        {
            callback("Fail");
        }
    }
}
