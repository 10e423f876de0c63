/*
 * Holds one back-test strategy's settings and stores them as JSON files with the .eai extension in
 * a Strategies folder under the user's application data. Callers set the name and the other
 * properties, then Save writes them and Load reads the same twelve keys back. When no path is
 * given, both methods build it from that folder, the file-safe form of the name and .eai.
 * GetStrategies lists the saved files, and GetNewStrategyName picks a default name that no saved
 * file uses yet.
 */
using DalraTra.Classes.Model;
using DalraTra.Classes.Utils;
using System.Dynamic;
using System.Text.Json;
using File = System.IO.File;

namespace DalraTra.Classes.Data
{
    class TesterSettings
    {
        private string _name;
        /// <summary>
        /// The path is joined with backslashes, so it takes the Windows form; Load, Save and
        /// GetNewStrategyName all append file names to it in the same way.
        /// </summary>
        private string _path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\DalraTra\\Strategies";
        private string _entryLogic;
        private string _entryFilterLogic;
        private string _exitLogic;
        private string _exitFilterLogic;
        private string _selectedSymbols;
        private string _startDate;
        private string _endDate;
        private int _accountBalance;
        private int _modelType;
        private int _cpuCores;
        private int _spread;

        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// The file name is worked out from name on every read rather than stored, so renaming the
        /// strategy changes which file Load and Save use by default.
        /// </summary>
        public string filename
        {
            get
            {
                return FileUtils.MakeSafeFileName(_name);
            }
        }

        public string entryLogic
        {
            get
            {
                return _entryLogic;
            }
            set
            {
                _entryLogic = value;
            }
        }

        public string entryFilterLogic
        {
            get
            {
                return _entryFilterLogic;
            }
            set
            {
                _entryFilterLogic = value;
            }
        }

        public string exitLogic
        {
            get
            {
                return _exitLogic;
            }
            set
            {
                _exitLogic = value;
            }
        }

        public string exitFilterLogic
        {
            get
            {
                return _exitFilterLogic;
            }
            set
            {
                _exitFilterLogic = value;
            }
        }

        public string selectedSymbols
        {
            get
            {
                return _selectedSymbols;
            }
            set
            {
                _selectedSymbols = value;
            }
        }

        public string startDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                _startDate = value;
            }
        }

        public string endDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                _endDate = value;
            }
        }

        public int accountBalance
        {
            get
            {
                return _accountBalance;
            }
            set
            {
                _accountBalance = value;
            }
        }

        public int modelType
        {
            get
            {
                return _modelType;
            }
            set
            {
                _modelType = value;
            }
        }

        public int cpuCores
        {
            get
            {
                return _cpuCores;
            }
            set
            {
                _cpuCores = value;
            }
        }

        public int spread
        {
            get
            {
                return _spread;
            }
            set
            {
                _spread = value;
            }
        }

        /// <summary>
        /// Returns file names with their extension, such as Strategy.eai, not full paths; the
        /// extension test is case-sensitive, so a file ending in .EAI is left out.
        /// </summary>
        public List<string> GetStrategies()
        {
            List<string> strategies = new();

            List<string> files = GeneralUtils.GetFilesInFolder(_path, null, null);

            for(int i = 0; i < files.Count; i++)
            {
                FileInfo info = new(files[i]);

                if(info.Extension == ".eai")
                {
                    strategies.Add(info.Name);
                }
            }

            return strategies;
        }

        /// <summary>
        /// Tries the plain name first, then numbers from 2 upward: if New Strategy.eai and New
        /// Strategy (2).eai both exist, the loop runs twice and returns New Strategy (3). The check
        /// uses the safe file name, which matches the path Save would write.
        /// </summary>
        public string GetNewStrategyName()
        {
            string name = "New Strategy";
            int num = 1;

            while(File.Exists(_path + "\\" + FileUtils.MakeSafeFileName(name) + ".eai"))
            {
                num++;
                name = "New Strategy (" + num + ")";
            }

            return name;
        }

        /// <summary>
        /// Returns false when the file is missing or its text is not valid JSON, and in those cases
        /// no field is changed.
        /// </summary>
        public bool Load(string file = "")
        {
            string filePath = file;

            if(filePath == "")
            {
                // Finds the file by the current name, so name must be set before a default Load;
                // the name read from the file then replaces it.
                filePath = _path + "\\" + filename + ".eai";
            }

            if(File.Exists(filePath))
            {
                string contents = File.ReadAllText(filePath);

                try
                {
                    using JsonDocument doc = JsonDocument.Parse(contents);
                    JsonElement root = doc.RootElement;
                    // The clone copies the root so the values stay readable apart from the parsed
                    // JsonDocument, which is disposed when this block ends.
                    JsonElement json = root.Clone();
                    
                    // If one of these getters throws part way through, the catch returns false,
                    // but the fields assigned before it keep their new values.
                    name = GeneralUtils.GetJsonString(json, "name");
                    selectedSymbols = GeneralUtils.GetJsonString(json, "selectedSymbols");
                    startDate = GeneralUtils.GetJsonString(json, "startDate");
                    endDate = GeneralUtils.GetJsonString(json, "endDate");
                    accountBalance = GeneralUtils.GetJsonInt(json, "accountBalance");
                    modelType = GeneralUtils.GetJsonInt(json, "modelType");
                    cpuCores = GeneralUtils.GetJsonInt(json, "cpuCores");
                    spread = GeneralUtils.GetJsonInt(json, "spread");
                    entryLogic = GeneralUtils.GetJsonString(json, "entryLogic");
                    entryFilterLogic = GeneralUtils.GetJsonString(json, "entryFilterLogic");
                    exitLogic = GeneralUtils.GetJsonString(json, "exitLogic");
                    exitFilterLogic = GeneralUtils.GetJsonString(json, "exitFilterLogic");
                    
                    return true;
                }
                catch(Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the twelve values under the same keys Load reads; with no path given, the target
        /// is the file for the current name.
        /// </summary>
        public bool Save(string file = "")
        {
            string filePath = file;

            if(filePath == "")
            {
                filePath = _path + "\\" + filename + ".eai";
            }

            // An ExpandoObject is written as a JSON object whose keys are the member names
            // assigned below, so renaming one here means Load no longer finds it in files saved
            // afterwards.
            dynamic settings = new ExpandoObject();

            settings.name = name;
            settings.selectedSymbols = selectedSymbols;
            settings.startDate = startDate;
            settings.endDate = endDate;
            settings.accountBalance = accountBalance;
            settings.modelType = modelType;
            settings.cpuCores = cpuCores;
            settings.spread = spread;
            settings.entryLogic = entryLogic;
            settings.entryFilterLogic = entryFilterLogic;
            settings.exitLogic = exitLogic;
            settings.exitFilterLogic = exitFilterLogic;

            string contents = JsonSerializer.Serialize(settings);

            try
            {
                // Replaces any file already at the path; a missing folder or denied access throws,
                // and the catch turns that into a false result.
                File.WriteAllText(filePath, contents);
                // The JSON text and the path go to ErrorLog in both outcomes, tagged SETTINGS_SAVE
                // here or SETTINGS_SAVE_FAILED in the catch.
                ErrorLog.LogError(contents, "SETTINGS_SAVE", filePath);
                return true;
            }
            catch(Exception)
            {
                ErrorLog.LogError(contents, "SETTINGS_SAVE_FAILED", filePath);
                return false;
            }
        }
    }
}
