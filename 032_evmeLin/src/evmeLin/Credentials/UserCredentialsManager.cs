/*
 * Reads and writes user credentials as a JSON object whose User and Password keys hold encrypted
 * strings. Reading always uses a fixed file name in the license registration directory and
 * decrypts the values through the UserCredentials constructor. Saving validates the credentials,
 * builds the JSON from their encrypted forms, then lets the user pick any target path in a save
 * dialog. Because of this, a saved file is only read back if the user saves it to that fixed
 * location. After writing, the user is offered to open the containing folder in Explorer.
 */
using garviNix.Localisation;
using evmeLin.Security;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Windows;

namespace evmeLin.Credentials
{
    public class UserCredentialsManager
    {
        private string LocalUserCredentialsFileName { get { return "galvatecLocalUserCredentials.txt"; } }
        private string LocalUserCredentialsFilePath { get { return GetLocalUserCredentialsFilePath(); } }

        public static UserCredentialsManager Instance { get; } = new UserCredentialsManager();

        private UserCredentialsManager()
        {
        }

        private string GetLocalUserCredentialsFilePath()
        {
            return garviNix.cysaRel.LicenseDataManager.Instance.LicenseRegistrationDirPath + "\\" + LocalUserCredentialsFileName;
        }

        public UserCredentials ReadUserCredentials(ref string strReturnMsg)
        {
            strReturnMsg = "";

            string userCredentialsFilePath = LocalUserCredentialsFilePath;
            // Unlike the save messages, the read messages are not passed through Localisation.
            if (!File.Exists(userCredentialsFilePath))
            {
                strReturnMsg = "The user credentials file has not been found.";
                return null;
            }

            // File read and JSON parse errors are not caught here, so they reach the caller.
            string userCredentialsData = File.ReadAllText(userCredentialsFilePath);
            if (String.IsNullOrEmpty(userCredentialsData))
            {
                strReturnMsg = "There are no user credentials data.";
                return null;
            }

            // JObject.Parse throws on text that is not a JSON object.
            JObject joCredentialsData = JObject.Parse(userCredentialsData);
            if (joCredentialsData == null)
            {
                strReturnMsg = "The user credentials are missing.";
                return null;
            }

            // Both keys must be present. Their values are turned into strings and decrypted by the
            // constructor.
            if (joCredentialsData["User"] == null || joCredentialsData["Password"] == null)
            {
                strReturnMsg = "The user credentials are invalid.";
                return null;
            }
            
            return new UserCredentials(joCredentialsData["User"].ToString(), joCredentialsData["Password"].ToString(), true);
        }

        public bool SaveUserCrendentials(UserCredentials userCredentials, ref string strReturnMsg)
        {
            strReturnMsg = "";
            if (userCredentials == null)
            {
                strReturnMsg = Localisation.Translate("|There are no user credentials.|");
                return false;
            }

            // This check encrypts both values to confirm that neither encrypted form is empty.
            if (!userCredentials.IsDataValid())
            {
                strReturnMsg = Localisation.Translate("|The user credentials are invalid.|");
                return false;
            }

            // The key names must match those looked up in ReadUserCredentials.
            JObject joCredentialsData = new JObject(
                new JProperty("User", userCredentials.UsernameEncrypted),
                new JProperty("Password", userCredentials.PasswordEncrypted)
            );

            // Save the JSON to a file
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = Localisation.Translate("|Select a folder to save the user credentials encrypted.|");
            saveFileDialog.AddExtension = true;
            saveFileDialog.CheckPathExists = true;
            // Only the default file name matches the read location; the folder depends on the
            // dialog.
            saveFileDialog.FileName = LocalUserCredentialsFileName;
            saveFileDialog.Filter = "Credentials Text Files (*.txt)|*.txt";

            // ShowDialog returns a nullable bool, and anything other than true is treated as
            // cancel.
            bool? bResult = saveFileDialog.ShowDialog();
            if (bResult != true)
            {
                strReturnMsg = Localisation.Translate("|The credentials were not saved.|");
                return false;
            }

            string filePath = saveFileDialog.FileName;
            // The file is overwritten if it exists, and write errors are not caught.
            File.WriteAllText(filePath, joCredentialsData.ToString());
            
            FileInfo fileInfo = new FileInfo(filePath);
            // The method returns true whatever the user answers here.
            if(MessageBox.Show(Localisation.Translate("|The '" + filePath + "' file was saved successfuly. Do you want to open the target directory?|"), "User Credentials", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                Process.Start("explorer.exe", fileInfo.Directory.FullName);
            return true;
        }
    }
}
