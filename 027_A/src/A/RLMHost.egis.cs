/*
 * Wraps static calls on a helper class into license operations that each return an integer status,
 * where 0 marks success. CheckOutLicense, CheckInLicense and VerifyLicense share one sequence: set
 * an option to 3, pass the license source, and only if that returns 0, make an operation call with
 * product and version. Any nonzero step passes the caller's StringBuilder to the shared error
 * call. RunLicenseCommand and RunLicenseQuery go through ExecuteLicenseCall with their own
 * 4096-capacity buffer and copy its text into the ref output.
 */
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.Text;
using System.Windows.Forms;
using System.Runtime.Remoting;

namespace A
{
    public class RlmLicenseClient
    {
        /// <summary>
        /// Maps an integer return code to true or false; the two Run methods each build one inline.
        /// </summary>
        public delegate bool ReturnCodePredicate(int retVal);

        public static int CheckOutLicense(string licenseSource, string product, string version, string options, StringBuilder errorText)
        {
            // The value returned by this option call does not affect the status this method
            // returns.
            int optionResult = c31a2c60f94d163e4498dbab82b6456dd.c0082cc47f1ac910d56c659dee80bcfd3(c31a2c60f94d163e4498dbab82b6456dd.cf090a0e9010cfbf6624adcc3ed3f1cc7.ca43871f756adab6eed8637ad39ef266b, 3);
            int status = c31a2c60f94d163e4498dbab82b6456dd.cb043675bd3b6d59f01848a3b0df12ac3(c31a2c60f94d163e4498dbab82b6456dd.cf090a0e9010cfbf6624adcc3ed3f1cc7.cee52ba8953f3371e59258f9b665be66b, licenseSource);
            // A nonzero status skips the product step, so that status goes back to the caller with
            // errorText passed to the error call.
            if (status != 0)
            {
                int errorResult = c31a2c60f94d163e4498dbab82b6456dd.cbc69e691b395e5bb63911099086e6b6a(errorText);
            }
            else
            {
                // Reached only when the source step returned 0; this status replaces the earlier
                // one.
                status = c31a2c60f94d163e4498dbab82b6456dd.c644d78bae1b115c869ddbfe9a7fc8683(product, version);
                if (status != 0)
                {
                    c31a2c60f94d163e4498dbab82b6456dd.cbc69e691b395e5bb63911099086e6b6a(errorText);
                }
            }
            // Zero means both the source step and the product step returned 0.
            return status;
        }

        public static string GetHostInfo()
        {
            // Gives the builder an initial capacity of 4096 characters for the call to write into.
            StringBuilder info = new StringBuilder(4096);
            if (c31a2c60f94d163e4498dbab82b6456dd.ca779e88a5509b09173bddb9d4c79473c(c31a2c60f94d163e4498dbab82b6456dd.cf090a0e9010cfbf6624adcc3ed3f1cc7.c957c1733b9ae4dd0f1f8d42ec3b524ad, info) != 0)
            {
                // On failure the same builder goes to the error call, so the returned string is
                // whatever that call leaves in it.
                int errorResult = c31a2c60f94d163e4498dbab82b6456dd.cbc69e691b395e5bb63911099086e6b6a(info);
            }
            return info.ToString();
        }

        public static int QueryLicenseStatus(string licenseSource, string product, string version, StringBuilder errorText)
        {
            int result = 0;
            // result is written through ref and is returned only when status is 0.
            int status = c31a2c60f94d163e4498dbab82b6456dd.cc1a317b62c7bf19ceb0e35c4aacf0459(licenseSource, product, version, ref result);
            if (status != 0)
            {
                int errorResult = c31a2c60f94d163e4498dbab82b6456dd.cbc69e691b395e5bb63911099086e6b6a(errorText);
                // A failing status and a nonzero result both come back as plain ints, so callers
                // cannot tell them apart by value; a status of 5 and a result of 5 both return 5.
                return status;
            }
            return result;
        }

        public static int CheckInLicense(string licenseSource, string product, string version, StringBuilder errorText)
        {
            // Same option and source steps as CheckOutLicense; only the product call below
            // differs.
            int optionResult = c31a2c60f94d163e4498dbab82b6456dd.c0082cc47f1ac910d56c659dee80bcfd3(c31a2c60f94d163e4498dbab82b6456dd.cf090a0e9010cfbf6624adcc3ed3f1cc7.ca43871f756adab6eed8637ad39ef266b, 3);
            int status = c31a2c60f94d163e4498dbab82b6456dd.cb043675bd3b6d59f01848a3b0df12ac3(c31a2c60f94d163e4498dbab82b6456dd.cf090a0e9010cfbf6624adcc3ed3f1cc7.cee52ba8953f3371e59258f9b665be66b, licenseSource);
            if (status != 0)
            {
                int errorResult = c31a2c60f94d163e4498dbab82b6456dd.cbc69e691b395e5bb63911099086e6b6a(errorText);
            }
            else
            {
                status = c31a2c60f94d163e4498dbab82b6456dd.c2474388353a88646f67350ba97705887(product, version);
                if (status != 0)
                {
                    c31a2c60f94d163e4498dbab82b6456dd.cbc69e691b395e5bb63911099086e6b6a(errorText);
                }
            }
            return status;
        }

        public static int VerifyLicense(string licenseSource, string product, string version, string options, StringBuilder errorText)
        {
            int optionResult = c31a2c60f94d163e4498dbab82b6456dd.c0082cc47f1ac910d56c659dee80bcfd3(c31a2c60f94d163e4498dbab82b6456dd.cf090a0e9010cfbf6624adcc3ed3f1cc7.ca43871f756adab6eed8637ad39ef266b, 3);
            int status = c31a2c60f94d163e4498dbab82b6456dd.cb043675bd3b6d59f01848a3b0df12ac3(c31a2c60f94d163e4498dbab82b6456dd.cf090a0e9010cfbf6624adcc3ed3f1cc7.cee52ba8953f3371e59258f9b665be66b, licenseSource);
            if (status != 0)
            {
                int errorResult = c31a2c60f94d163e4498dbab82b6456dd.cbc69e691b395e5bb63911099086e6b6a(errorText);
            }
            else
            {
                // Differs from the check-out and check-in paths only in which product call runs
                // here.
                status = c31a2c60f94d163e4498dbab82b6456dd.c4b07425267e5d35b607ca39d897ec47e(product, version);
                if (status != 0)
                {
                    int verifyErrorResult = c31a2c60f94d163e4498dbab82b6456dd.cbc69e691b395e5bb63911099086e6b6a(errorText);
                }
            }
            return status;
        }

        public static int RunLicenseCommand(string licenseSource, string product, string version, string options, ref string output)
        {
            // Accepts every return value except 10: 0 gives true, 10 gives false.
            ReturnCodePredicate accept = retVal => retVal != 10;
            StringBuilder outputText = new StringBuilder(4096);
            int status = ExecuteLicenseCall(licenseSource, product, version, options, outputText, c31a2c60f94d163e4498dbab82b6456dd.c5d7185d7eefaadb1536b807bf32e53b6.c5e73868c16e7648a3bb3145e74a00a36, accept);
            // output is set whatever the status, so it holds the buffer's text after
            // ExecuteLicenseCall.
            output = outputText.ToString();
            return status;
        }

        public static int RunLicenseQuery(string licenseSource, string product, string version, string options, ref string output)
        {
            // Accepts only -1; every other value gives false.
            ReturnCodePredicate accept = retVal => retVal == -1;
            StringBuilder outputText = new StringBuilder(4096);
            int status = ExecuteLicenseCall(licenseSource, product, version, options, outputText, c31a2c60f94d163e4498dbab82b6456dd.c5d7185d7eefaadb1536b807bf32e53b6.cd1cf6e407488d1538c791b04b9a60a24, accept);
            // Status 10 is folded into 0, so 10 returns 0 while 3 returns 3 unchanged.
            if (status == 10)
            {
                status = 0;
            }
            output = outputText.ToString();
            return status;
        }

        public static int ExecuteLicenseCall(string licenseSource, string product, string version, string options, StringBuilder errorText, c31a2c60f94d163e4498dbab82b6456dd.c5d7185d7eefaadb1536b807bf32e53b6 mode, ReturnCodePredicate accept)
        {
            // Sets the option to 1, where the check-out family uses 3, and discards the return
            // value.
            c31a2c60f94d163e4498dbab82b6456dd.c0082cc47f1ac910d56c659dee80bcfd3(c31a2c60f94d163e4498dbab82b6456dd.cf090a0e9010cfbf6624adcc3ed3f1cc7.ca43871f756adab6eed8637ad39ef266b, 1);
            int result = c31a2c60f94d163e4498dbab82b6456dd.cd3bb1e55735656d7575dff33390a4837(licenseSource, product, version);
            // Runs even when result is 0, so errorText is passed to the error call on success too.
            int errorResult = c31a2c60f94d163e4498dbab82b6456dd.cbc69e691b395e5bb63911099086e6b6a(errorText);
            return result;
        }
    }
}
