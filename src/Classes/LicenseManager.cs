/*
 * Holds the license state. At construction it loads an encrypted license file from the application
 * data folder on a background thread; it also activates keys against the service's activate.php.
 * Load decrypts and deserializes the file and deletes it if its stored path differs from the
 * current one; otherwise it repeats the activation. Activate builds a new license, activates it,
 * and writes the encrypted file when _identifier holds 36 characters afterwards. DoActivation
 * posts the key and email and reads a reply of "identifier:flag" or just "identifier".
 */
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;
using System.Net;
using System.Text.Json;
using System.Collections.Specialized;

namespace DalraTra.Classes
{
    public class LicenseManager
    {
        private Thread _thread;
        private Model.Model _model = Model.Model.GetInstance();
        private ObjLicense _license;
        private string _file = "License.json";
        private string _path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\DalraTra";
        private bool _initialised = false;
        /// <summary>
        /// Stays "" until a reply carries a 36-character identifier. A later failed activation
        /// never clears it.
        /// </summary>
        private string _identifier = "";
        /// <summary>
        /// True only when the reply's flag is exactly "true". It is left as it was when the HTTP
        /// request fails.
        /// </summary>
        private bool _aitrading = false;

        public string identifier
        {
            get 
            { 
                return _identifier;
            }
        }

        public bool initialised
        {
            get
            {
                return _initialised;
            }
        }

        public string email
        {
            get
            {
                if (_license == null)
                {
                    return "";
                }

                return _license.email;
            }
        }

        public bool Aitrading
        {
            get
            {
                return _aitrading;
            }
        }

        public LicenseManager()
        {
            _thread = new Thread(() =>
            {
                Load();
            });
            _thread.Start();
        }
        private void Load()
        {
            if (File.Exists(_path + "\\" + _file) == true)
            {
                string jsonString = File.ReadAllText(_path + "\\" + _file);
                jsonString = CryptUtils.DecryptText(jsonString, "LICENSE_PASSCODE");

                _license = JsonSerializer.Deserialize<ObjLicense>(jsonString);
                // The license records the folder it was written for. On a mismatch the file is
                // deleted and no activation runs, so the identifier stays empty.
                if (_license.path != _path)
                {
                    // this path is different to the one thats been stored
                    // delete file and start again
                    try
                    {
                        File.Delete(_path + "\\" + _file);
                    }
                    catch (Exception)
                    {

                    }
                }
                else
                {
                    // Each start checks the stored key with the service again instead of relying
                    // on the file alone.
                    DoActivation();
                }
            }

            // Set at the end of Load, whether or not a license file existed.
            _initialised = true;
        }

        public void Activate(string email, string key)
        {
            _license = new ObjLicense();
            _license.email = email;
            _license.key = key;
            _license.path = _path;

            // Runs on the caller's thread, so Activate blocks for the duration of the network
            // request.
            DoActivation();

            if (_identifier != null && _identifier.Length == 36)
            {
                string jsonString = JsonSerializer.Serialize(_license);
                jsonString = CryptUtils.EncryptText(jsonString, "LICENSE_PASSCODE");

                File.WriteAllText(_path + "\\" + _file, jsonString);
            }
        }

        private void DoActivation()
        {
            // The URL is built by plain concatenation, so serviceLocation must end with a
            // separator.
            string url = _model.serviceLocation + "activate.php";

            NameValueCollection data = new NameValueCollection();
            data.Add("key", _license.key);
            data.Add("email", _license.email);

            using (var webClient = new WebClient())
            {
                byte[] plainTextBytes = System.Text.Encoding.ASCII.GetBytes("SERVICE_USER:SERVICE_PASSWORD");
                string base64 = Convert.ToBase64String(plainTextBytes);
                webClient.Headers[HttpRequestHeader.Authorization] = string.Format("Basic {0}", base64);

                byte[] result = null;

                try
                {
                    result = webClient.UploadValues(url, data);
                }
                catch (WebException e)
                {
                    // After an HTTP failure result stays null, and the identifier and flag keep
                    // their previous values.
                    ErrorLog.LogError(e.Message, "LicenseManager::DoActivation Error", "Activation HTTP Error");
                }

                if (result != null && result.Length != 0)
                {
                    string returnData = BinaryUtils.BytesToString(result);
                    if (returnData != null)
                    {
                        // A 36-character identifier followed by ":true" sets both the identifier
                        // and the flag. "abc:false" leaves the identifier unchanged, because "abc"
                        // is not 36 characters, and clears the flag. Parts after a second ':' are
                        // ignored.
                        string[] split = returnData.Split(':');
                        if (split.Length > 1)
                        {
                            returnData = split[0].Trim();

                            if (returnData.Length == 36)
                            {
                                _identifier = returnData;
                            }

                            if (split[1].Trim() == "true")
                            {
                                _aitrading = true;
                            }
                            else
                            {
                                _aitrading = false;
                            }
                        }
                        else
                        {
                            // A reply without ':' can only set the identifier, and it always
                            // clears the flag.
                            returnData = returnData.Trim();
                            if (returnData.Length == 36)
                            {
                                _identifier = returnData;
                            }
                            _aitrading = false;
                        }
                    }
                }
            }            
        }


    }
}
