/*
 * Dispatches a numbered security operation. ExecuteCall reads an operation object from an XML
 * file, TriggerMethod uses reflection to find the public method tagged with a matching
 * MethodIdentifier number and invokes it, and the updated object is written back to the same file.
 * Each tagged handler checks the operation's concrete type, passes its fields to
 * AppSecurityProcessor.Instance, and stores the result, message and, where returned, the license
 * id on the operation, so the caller learns the outcome by rereading the file. All calls go
 * through the single instance created in the static constructor.
 */
using System;
using System.IO;
using System.Reflection;
using meldaVex.Operations;

namespace meldaVex
{
    public class galvatecAppSecurityCallsManager
    {
        /// <summary>
        /// The single instance, shared by every caller and used as the target of the reflected
        /// invocations.
        /// </summary>
        private static galvatecAppSecurityCallsManager m_Instance;

        public static galvatecAppSecurityCallsManager Instance
        {
            get
            {
                return m_Instance;
            }
        }

        /// <summary>
        /// The static constructor runs before Instance is first read, so Instance is never null.
        /// </summary>
        static galvatecAppSecurityCallsManager()
        {
            m_Instance = new galvatecAppSecurityCallsManager();
        }

        private bool TriggerMethod_Helper(MethodIdentifier methodIdentToTrigger, 
                                          SecurityServiceOperation secServOperation, 
                                          ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (methodIdentToTrigger == null)
            {
                return false;
            }
            if (secServOperation == null)
            {
                return false;
            }

            // GetMethods with no flags returns only public methods, so a handler must be public to
            // be found and the private helpers here are never candidates. Inherited methods such
            // as ToString are also returned, but they carry no attribute.
            MethodInfo[] arMethodInfo = typeof(galvatecAppSecurityCallsManager).GetMethods();
            if (arMethodInfo == null)
            {
                return false;
            }
            if (arMethodInfo.Length == 0)
            {
                return false;
            }
                       
            foreach (MethodInfo methodInfo in arMethodInfo)
            {
                // Methods without the attribute yield null and are skipped, and inherit is false,
                // so only attributes declared on the method itself count.
                Attribute methodIdentAttribute = Attribute.GetCustomAttribute(methodInfo, typeof(MethodIdentifier), false); 
                if (methodIdentAttribute is MethodIdentifier)
                {
                    // The first method whose number matches wins. For example, 3 selects
                    // ExtendLicense1, while 99 matches nothing and the loop falls through to
                    // false.
                    if (((MethodIdentifier)methodIdentAttribute).MethodNumber == methodIdentToTrigger.MethodNumber)
                    {
                        // Each handler takes exactly one SecurityServiceOperation parameter, which
                        // this argument array supplies. The handler's bool return is discarded, so
                        // true here only means a handler ran, and its outcome lives in the
                        // operation's Result and ReturnMessage.
                        methodInfo.Invoke(m_Instance, new object[] { secServOperation });
                        return true;
                    }
                }
            }
            return false;
        }
        
        private bool TriggerMethod(MethodIdentifier methodIdentToTrigger,
                                   SecurityServiceOperation secServOperation,
                                   ref string strReturnMsg)
        {
            // An exception thrown inside a handler arrives here wrapped in a
            // TargetInvocationException, so the handler's own message appears under Inner
            // Exception.
            try
            {
                return this.TriggerMethod_Helper(methodIdentToTrigger, secServOperation, ref strReturnMsg);
            }
            catch(Exception ex)
            {
                // Replaces any message set before the failure with the exception's message, stack
                // trace and source.
                strReturnMsg = "Exception = " + ex.Message;
                strReturnMsg += "\n\n" + "Stack Trace = " + ex.StackTrace;
                strReturnMsg += "\n\n" + "Source = " + ex.Source;
                if(ex.InnerException != null)
                {
                    strReturnMsg += "\n\n" + "Inner Exception = " + ex.InnerException.Message;
                }
                return false;
            }            
        }

        public bool ExecuteCall(string strSecServOperXmlFilePath,
                                MethodIdentifier methodIdentToCall,
                                ref string strReturnMsg)
        {
            strReturnMsg = "";

            if (File.Exists(strSecServOperXmlFilePath) == false)
            {
                return false;
            }
            if (methodIdentToCall == null)
            {
                return false;
            }

            // A failed read is reported through strReturnMsg and a null result.
            SecurityServiceOperation secServOp = SecurityServiceOperation.DeserializeInstance(strSecServOperXmlFilePath, ref strReturnMsg);
            if (secServOp == null)
            {
                return false;
            }

            if(TriggerMethod(methodIdentToCall, secServOp, ref strReturnMsg) == false)
            {
                return false;
            }

            if(secServOp == null)
            {
                return false;
            }
            // Writes the operation back to the same file, so the handler's changes reach whoever
            // reads that file. This also happens when the handler itself reported failure, because
            // TriggerMethod only signals that a handler was found and ran.
            if(SecurityServiceOperation.SerializeInstance(strSecServOperXmlFilePath, secServOp, ref strReturnMsg) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handlers are chosen by number alone. Each one returns false without touching the
        /// operation when the operation's concrete type does not match.
        /// </summary>
        [MethodIdentifier(1)]
        public bool ActivateLicense1(SecurityServiceOperation secServOperation)
        {
            if ((secServOperation is ActivateLicense) == false)
            {
                return false;
            }

            ActivateLicense activLic = (ActivateLicense)secServOperation;
            // Properties cannot be passed by ref, so the license id and message are copied to
            // locals, filled in by the processor and then written back.
            int iLicenseId = activLic.LicenseId;
            string strReturnMessage = activLic.ReturnMessage;
            bool bResult = AppSecurityProcessor.Instance.ActivateLicense(activLic.BaseCode,
                                                                         activLic.StringRequestFP, 
                                                                         activLic.FingerprintSaveMode,
                                                                         activLic.PathToSaveTheNewFingerprint,
                                                                         activLic.CopyCompleFPToTalneNexProductFolder,
                                                                         ref iLicenseId,
                                                                         ref strReturnMessage);
            activLic.LicenseId = iLicenseId;
            activLic.ReturnMessage = strReturnMessage;
            activLic.Result = bResult;

            return bResult;        
        }

        /// <summary>
        /// Only the license id is passed in and it is not written back, so just the message and
        /// result change.
        /// </summary>
        [MethodIdentifier(2)]
        public bool DecreaseAvailableAuthorizationForLicense(SecurityServiceOperation secServOperation)
        {
            if ((secServOperation is DecreaseLicenseAvailableAuthorization) == false)
            {
                return false;
            }
            
            DecreaseLicenseAvailableAuthorization decrAvailAuthorForLic = (DecreaseLicenseAvailableAuthorization)secServOperation;
            string strReturnMessage = decrAvailAuthorForLic.ReturnMessage;
            bool bResult = AppSecurityProcessor.Instance.DecreaseAvailableAuthorizationForLicense(decrAvailAuthorForLic.LicenseId,
                                                                                                  ref strReturnMessage);
            decrAvailAuthorForLic.ReturnMessage = strReturnMessage;
            decrAvailAuthorForLic.Result = bResult;

            return bResult;
        }

        [MethodIdentifier(3)]
        public bool ExtendLicense1(SecurityServiceOperation secServOperation)
        {
            if ((secServOperation is ExtendLicense) == false)
            {
                return false;
            }

            ExtendLicense extLic = (ExtendLicense)secServOperation;
            int iLicenseId = extLic.LicenseId;
            string strReturnMessage = extLic.ReturnMessage;
            bool bResult = AppSecurityProcessor.Instance.ExtendLicense(extLic.StringRequestFP, 
                                                                       extLic.FingerprintSaveMode, 
                                                                       extLic.PathToSaveTheNewFingerprint, 
                                                                       extLic.CopyCompleFPToTalneNexProductFolder, 
                                                                       ref iLicenseId, 
                                                                       ref strReturnMessage);
            extLic.LicenseId = iLicenseId;
            extLic.ReturnMessage = strReturnMessage;
            extLic.Result = bResult;

            return bResult;
        }

        [MethodIdentifier(4)]
        public bool KillCode(SecurityServiceOperation secServOperation)
        {
            // The namespace-qualified name makes clear that the operation type is meant and not
            // this method of the same name.
            if ((secServOperation is meldaVex.Operations.KillCode) == false)
            {
                return false;
            }

            KillCode killCode = (KillCode)secServOperation;
            int iLicenseId = killCode.LicenseId;
            string strReturnMessage = killCode.ReturnMessage;
            bool bResult = AppSecurityProcessor.Instance.KillCode(killCode.StringRequestFP, ref iLicenseId, ref strReturnMessage);
            killCode.LicenseId = iLicenseId;
            killCode.ReturnMessage = strReturnMessage;
            killCode.Result = bResult;

            return bResult;
        }

        /// <summary>
        /// Numbers 5, 6 and 7 all take a ValidateBaseCode operation and pass its BaseCodePiece, so
        /// the number alone decides which processor check runs.
        /// </summary>
        [MethodIdentifier(5)]
        public bool IsPieceOfBaseCodeValid(SecurityServiceOperation secServOperation)
        {
            if ((secServOperation is ValidateBaseCode) == false)
            {
                return false;
            }

            ValidateBaseCode validateBaseCode = (ValidateBaseCode)secServOperation;
            string strReturnMessage = validateBaseCode.ReturnMessage;
            bool bResult = AppSecurityProcessor.Instance.IsPieceOfBaseCodeValid(validateBaseCode.BaseCodePiece, ref strReturnMessage);
            validateBaseCode.ReturnMessage = strReturnMessage;
            validateBaseCode.Result = bResult;

            return bResult;
        }

        [MethodIdentifier(6)]
        public bool IsBaseCodeInValidFormat(SecurityServiceOperation secServOperation)
        {
            if ((secServOperation is ValidateBaseCode) == false)
            {
                return false;
            }

            ValidateBaseCode validateBaseCode = (ValidateBaseCode)secServOperation;
            string strReturnMessage = validateBaseCode.ReturnMessage;
            bool bResult = AppSecurityProcessor.Instance.IsBaseCodeInValidFormat(validateBaseCode.BaseCodePiece, ref strReturnMessage);
            validateBaseCode.ReturnMessage = strReturnMessage;
            validateBaseCode.Result = bResult;

            return bResult;
        }

        [MethodIdentifier(7)]
        public bool IsBaseCodeValidToUniqueLicenseActivation(SecurityServiceOperation secServOperation)
        {
            if ((secServOperation is ValidateBaseCode) == false)
            {
                return false;
            }

            ValidateBaseCode validateBaseCode = (ValidateBaseCode)secServOperation;
            string strReturnMessage = validateBaseCode.ReturnMessage;
            bool bResult = AppSecurityProcessor.Instance.IsBaseCodeValidToUniqueLicenseActivation(validateBaseCode.BaseCodePiece, ref strReturnMessage);
            validateBaseCode.ReturnMessage = strReturnMessage;
            validateBaseCode.Result = bResult;

            return bResult;
        }
    }
}
