/*
 * Stores each EA's parameter list as a JSON file in the application data MT4Settings folder, one
 * file per EA file name. The constructor creates that folder and, if the older R4FAITrader
 * settings folder exists, copies it across and then tries to delete it. SaveSettings writes the
 * list wrapped in ObjEASettings, and LoadSettings reads it back into a BindingList or returns
 * null.
 */
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;
using DalraTra.Classes.Model;
using System.ComponentModel;
using System.Text.Json;

namespace DalraTra.Classes
{
    internal class MT4EASettingsManager
    {
        private Model.Model _model = Model.Model.GetInstance();
        private string _path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\DalraTra\\MT4Settings";
        private string _pathOld = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\R4FAITrader\\MT4Settings";

        public MT4EASettingsManager()
        {
            Directory.CreateDirectory(_path);

            if (Directory.Exists(_pathOld) == true)
            {
                // Copying comes before deleting. Delete errors are ignored, so an old folder that
                // cannot be removed is copied again on the next start.
                GeneralUtils.CopyFolder(_pathOld, _path);

                try
                {
                    Directory.Delete(_pathOld, true);
                }
                catch (Exception)
                {
                }
            }
        }

        public void SaveSettings(string ea, List<ObjParameter> settings)
        {
            ObjEASettings obj = new ObjEASettings();
            obj.settings = settings;

            // Directories are stripped, so "Experts\Foo.ex4" and "Foo.ex4" both use
            // "Foo.ex4.json".
            ea = Path.GetFileName(ea);

            string jsonString = JsonSerializer.Serialize(obj);
            // Any existing file for the same EA is overwritten.
            File.WriteAllText(_path + "\\" + ea + ".json", jsonString);
        }

        public BindingList<ObjParameter> LoadSettings(string ea)
        {
            ea = Path.GetFileName(ea);

            if (File.Exists(_path + "\\" + ea + ".json") == true)
            {
                string jsonString = File.ReadAllText(_path + "\\" + ea +".json");
                try
                {
                    // Returns null when the file is missing or is not valid JSON. Only
                    // JsonException is caught, so other errors reach the caller.
                    ObjEASettings obj = JsonSerializer.Deserialize<ObjEASettings>(jsonString);
                    BindingList<ObjParameter> list = new BindingList<ObjParameter>();
                    for(int i = 0; i < obj.settings.Count; i++)
                    {
                        list.Add(obj.settings[i]);
                    }
                    return list;
                }
                catch (JsonException)
                {
                }
            }
            return null;
        }
    }
}
