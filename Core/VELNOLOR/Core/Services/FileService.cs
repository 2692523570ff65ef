using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Core.Models;

namespace VELNOLOR.Core.Services
{
    /// <summary>
    /// Keeps typed objects (demo status samples, preferred graph colours, monitor preferences) as
    /// JSON files. A missing file, or one whose content does not read as the asked type, gives null.
    /// </summary>
    public class FileService : IFileService
    {
        public T Read<T>(string folderPath, string fileName)
        {
            return ReadFile<T>(Path.Combine(folderPath, fileName));
        }

        public void Save<T>(string folderPath, string fileName, T content)
        {
            CreateDirIfNotExists(folderPath);
            File.WriteAllText(Path.Combine(folderPath, fileName), JsonSerializer.Serialize(content), Encoding.UTF8);
        }

        public void Delete(string folderPath, string fileName)
        {
            if (fileName != null && File.Exists(Path.Combine(folderPath, fileName)))
            {
                File.Delete(Path.Combine(folderPath, fileName));
            }
        }

        public bool Save_Monitor_Configurations(string fileName, IList<MonitorPreferencesModel> parameterList)
        {
            try
            {
                File.WriteAllText(fileName, JsonSerializer.Serialize(parameterList), Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public IList<MonitorPreferencesModel> Get_Monitor_Configurations(string fileName)
        {
            return ReadFile<List<MonitorPreferencesModel>>(fileName);
        }

        /// <summary>
        /// Its callers pass the folder to create (the Preferences or Settings folder).
        /// </summary>
        public void CreateDirIfNotExists(string folderPath)
        {
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
        }

        private static T ReadFile<T>(string path)
        {
            if (!File.Exists(path))
            {
                return default;
            }

            try
            {
                return JsonSerializer.Deserialize<T>(File.ReadAllText(path));
            }
            catch (JsonException)
            {
                return default;
            }
        }
    }
}
