/*
 * Validates address lists and sends mail through the shared web service, reporting progress
 * through events and the InfoMessage text. SendEmail checks From, To and CC, raises SendingEmail,
 * turns line breaks into <br>, and calls SendMailUsingWebServices. That method uploads any
 * attachment by FTP, asks the service to send, then deletes the upload. A reply counts as success
 * only if it is "Success!". Validation and error events append lines to infoMessage, and EmailSent
 * replaces it.
 */
using zenraVio.Settings;
using zenraVio.WebServices;
using System;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;

namespace zenraVio
{
    [CreatedBy("Jane Doe", "01/07/08", Url = "http://www.vendor.example", Contact = "jane.doe@vendor.example")]
    public class Email
    {
        private FTPManager ftp;
        /// <summary>
        /// Read once per instance from the connection settings and prefixed with "/"; the part
        /// before the second slash is later stripped to get the folder passed to the service.
        /// </summary>
        private string ftpEmailAttachmentInternalFolder = "/" + ConnectionSettingsManager.Instance.EmailAttachmentsConnectionSettings.InternalFTPPath;

        public string FtpEmailAttachmentInternalFolder
        {
            get { return ftpEmailAttachmentInternalFolder; }
            set { ftpEmailAttachmentInternalFolder = value; }
        }

        public FTPManager Ftp
        {
            // The FTPManager is created on first use with the folder value at that moment; later
            // changes to FtpEmailAttachmentInternalFolder do not reach it.
            get
            {
                if (ftp == null)
                {
                    ftp = new FTPManager(ftpEmailAttachmentInternalFolder);
                }
                return ftp;
            }
        }

        private string infoMessage;
        public string InfoMessage
        {
            get { return infoMessage; }
        }

        public Email()
        {
        }
        public bool IsEmailValid(string email)
        {
            string sValidEmailRegex = @"^\s*\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*\s*$";

            return System.Text.RegularExpressions.Regex.IsMatch(email, sValidEmailRegex);
        }

        /// <summary>
        /// Retuns true if there is at least one valid email in the string, raises InvalidEmail if there is not a single valid email, if the string is empty returns true only for CC.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public bool AreEmailsValid(string email, char separator, bool isFrom, bool isTo, bool isCC)
        {
            // The label used in messages comes from the last flag that is set, so CC takes
            // precedence over To, and To over From.
            string from = "";
            if (isFrom){from = "From";}
            if (isTo){from = "To";}
            if (isCC){from = "CC";}

            int counter = 0;

            // A null list throws NullReferenceException at this Split.
            string[] emailsToValidate = email.Split(separator);
            bool containsManyEmails = emailsToValidate.Length > 1;

            if (containsManyEmails)
            {
                foreach (string eMail in emailsToValidate)
                {
                    if (!IsEmailValid(eMail))
                    {
                        if (eMail == null || eMail == "")
                        {
                            if (!containsManyEmails)
                            {
                                string strInvalidEmailNotification = from + "Email is empty. Please enter a valid email.";

                                OnInvalidEmail(this, new ErrorEventArg(strInvalidEmailNotification));

                                return false;
                            }
                        }
                        else
                        {
                            string strInvalidEmailNotification = eMail + ":  is invalid Please enter a valid email." ;

                            OnInvalidEmail(this, new ErrorEventArg(strInvalidEmailNotification));

                            return false;
                        }
                    }
                    else
                    {
                        counter++;
                    }
                }
                if (isCC)
                {
                    return true;
                }

                bool result = counter > 0;
                if (counter <= 0)
                {
                    string strInvalidEmailNotification = "There must be at least one valid non empty email in " + from;

                    OnInvalidEmail(this, new ErrorEventArg(strInvalidEmailNotification));
                }

                return result;
            }
            else
            {
                // A single entry may be empty only for CC; for From and To an empty value raises
                // InvalidEmail and returns false.
                if (email == null || email == "")
                {
                    if (!isCC)
                    {
                        string strInvalidEmailNotification = from + " Email is empty. Please enter a valid email.";
                        OnInvalidEmail(this, new ErrorEventArg(strInvalidEmailNotification));

                        return false;
                    }
                    return true;
                }
                else
                {
                    if (!IsEmailValid(email))
                    {
                        string strInvalidEmailNotification = email + ":  is invalid Please enter a valid email.";
                        OnInvalidEmail(this, new ErrorEventArg(strInvalidEmailNotification));

                        return false;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Checks From, To and CC in that order and stops at the first failure, so a call raises at
        /// most one InvalidEmail.
        /// </summary>
        public bool AreEmailsValid(bool showErrorsInMessageBox, char separator, string emailsToValidateFrom, string emailsToValidateTo, string emailsToValidateCC)
        {
            if (!AreEmailsValid(emailsToValidateFrom, separator, true, false, false))
            {
                return false;
            }
            if (!AreEmailsValid(emailsToValidateTo, separator, false, true, false))
            {
                return false;
            }
            if (!AreEmailsValid(emailsToValidateCC, separator, false, false, true))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the service reply, or "" when there is no web service or an exception escapes,
        /// including one from sendMail. An attachment is sent only when the path names an existing
        /// file; otherwise folder and file name go to the service as "".
        /// </summary>
        internal string SendMailUsingWebServices(string from, string to, string cc, string subject, string body, string attachmentFilePath)
        {
            try
            {
                // If the webservice is null return empty string
                if (TslShareService.Instance.WebService == null)
                {
                    return "";
                }
                string sendRes = "";
                if (System.IO.File.Exists(attachmentFilePath))
                {
                    if (attachmentFilePath != null && attachmentFilePath != "")
                    {
                        try
                        {
                            if (System.IO.File.Exists(attachmentFilePath))
                            {
                                // A failed upload returns its error text without calling the
                                // service; that text is never "Success!", so SendMail reports
                                // false.
                                Ftp.upload(attachmentFilePath);
                            }
                        }
                        catch (Exception)
                        {
                            sendRes += "\nError uploading email attachment to Ftp.";
                            return sendRes;
                        }
                    }
                    // Keeps the folder from its second slash on, e.g. "/root/mail" becomes
                    // "/mail"; a folder without a second slash makes Substring throw, and the
                    // outer catch turns that into "".
                    string InternalFolder = ftpEmailAttachmentInternalFolder.Substring(ftpEmailAttachmentInternalFolder.IndexOf("/", 1));
                    string fileName = new FileInfo(attachmentFilePath).Name;
                    try { sendRes = TslShareService.Instance.WebService.sendMail(from, to, cc, subject, body, InternalFolder, fileName); }
                    finally
                    {
                        // The remote copy is deleted whether or not sending worked. A delete error
                        // is appended only when the reply was not "Success!", so a successful
                        // reply stays recognisable.
                        try
                        {
                            Ftp.deleteRemoteFile(fileName);
                        }
                        catch (Exception e)
                        {
                            if (sendRes != "Success!")
                            {
                                sendRes += "\nError deleting email attachment from Ftp." + e.Message;
                            }
                        }
                    }

                }
                else
                {
                    sendRes = TslShareService.Instance.WebService.sendMail(from, to, cc, subject, body, "", "");
                }
                return sendRes;
            }
            catch (Exception e)
            {
                string message = e.ToString();
                return "";
            }
        }

        public static bool SendMail(string from, string to, string cc, string subject, string body, string attachmentFilePath)
        {
            Email eMail = new Email();
            // The comparison ignores case, so "SUCCESS!" also counts, while SendEmail compares
            // exactly.
            if (string.Compare(eMail.SendMailUsingWebServices(from, to, cc, subject, body, attachmentFilePath), "Success!", true) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private string SendEmailUsingOutlook(String toEmail, string body, string subject)
        {
            string errReport = "";

            try
            {
                // "<br>" becomes the URL-encoded CR LF used in a mailto body. The body is then cut
                // to 1646 characters before Process.Start opens the default mail handler.
                body = body.Replace("<br>", "%0d%0a");

                int messageMaxCharacters = 1796 - 150;

                if (body.Length > messageMaxCharacters)
                {
                    body = body.Remove(messageMaxCharacters, body.Length - messageMaxCharacters);
                }

                Process.Start(string.Format("mailto:{0}?subject={1}&body={2}", toEmail, subject, body));
            }
            catch (Exception e)
            {
                // Joins the messages of the whole inner-exception chain, separated by spaces; the
                // method always ends its return with "\n", so success returns only "\n".
                for(Exception temp = e; temp != null; temp = temp.InnerException)
                {
                    errReport += " " + temp.Message;
                }
                
            }

            return errReport + "\n";
        }
        public bool SendEmail(string from, string to, string cc, string subject, string body, string attachmentFilePath, string smtpServer, out string infoMessage)
        {
            // Clears the text for this call; the handlers then append to or replace it, and the
            // finally block copies the final text to the out parameter on every exit.
            this.infoMessage = "";
            string notificationResult = null;
            string sendingResult = "";
            try
            {
                if (AreEmailsValid(true, ';', from, to, cc))
                {
                    OnSendingEmail(this, EventArgs.Empty);

                    try
                    {
                        // Both the URL-encoded break of the mailto form and plain "\n" become
                        // "<br>", so the service receives HTML line breaks.
                        body = body.Replace("%0d%0a", "<br>");
                        body = body.Replace("\n", "<br>");
                        // Send with the web service
                        sendingResult = SendMailUsingWebServices(from, to, cc, subject, body, attachmentFilePath);

                        if (sendingResult == "Success!")
                        {
                            OnEmailSent(this, EventArgs.Empty);
                            return true;
                        }
                        else
                        {
                            this.infoMessage += sendingResult + "\n";

                            return false;
                        }
                    }
                    catch (Exception e)
                    {
                        this.infoMessage += sendingResult + "\n" + e.Message + "\n";

                        return false;
                    }
                }
            }
            finally
            {
                if (notificationResult != null && sendingResult != "Success!")
                {
                    OnEmailError(this, new ErrorEventArg(notificationResult));
                    infoMessage = this.InfoMessage;
                }
                infoMessage = this.InfoMessage;
            }
            // Reached only when validation fails and sendingResult is still "", so this returns
            // false.
            return sendingResult == "Success!";
        }

        public bool SendEmail(string from, string to, string cc, string subject, string body, string attachmentFilePath, out string infoMessage)
        {
            return SendEmail(from, to, cc, subject, body, attachmentFilePath, null, out infoMessage);
        }

        public event EventHandler SendingEmail;
        public void OnSendingEmail(object sender, EventArgs empty)
        {
            if (SendingEmail != null)
            {
                SendingEmail(this, empty);
            }
        }

        public event EventHandler EmailSent;
        public void OnEmailSent(object sender, EventArgs empty)
        {
            // Replaces any text gathered so far with "Success!" instead of appending to it.
            infoMessage = "Success!";
            if (EmailSent != null)
            {
                EmailSent(this, empty);
            }
        }

        public event EmailErrorEventHandler EmailError;
        public void OnEmailError(object sender, ErrorEventArg exception)
        {
            SetInfoMessage(exception);
            if (EmailError != null)
            {
                EmailError(this, exception);
            }
        }

        public event EmailErrorEventHandler InvalidEmail;
        public void OnInvalidEmail(object sender, ErrorEventArg exception)
        {
            SetInfoMessage(exception);
            if (InvalidEmail != null)
            {
                InvalidEmail(this, exception);
            }
        }

        /// <summary>
        /// Appends the error message when it is non-empty; otherwise it appends the message of the
        /// exception and of each inner exception, one per line. If both are missing, nothing is
        /// added.
        /// </summary>
        protected void SetInfoMessage(ErrorEventArg exception)
        {
            if (exception.ErrorMessage != "" && exception.ErrorMessage != null)
            {
                infoMessage += exception.ErrorMessage + "\n";
            }
            else
            {
                for (Exception e = exception.Exception; e != null; e = e.InnerException)
                {
                    infoMessage += e.Message + "\n";
                }
            }
        }
    }
}
