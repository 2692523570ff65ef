/*
 * Copies the whole Application.Current.Properties dictionary to a string-to-string file through
 * IFileService, and back. The folder and file name come from AppConfig options read once in the
 * constructor.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;

using Microsoft.Extensions.Options;

using Renritia.Common;
using VELNOLOR.Contracts.Services;
using VELNOLOR.Core.Contracts.Services;
using VELNOLOR.Models;

namespace VELNOLOR.Services
{
    /// <summary>
    /// Saves the application properties (the chosen theme) on exit and puts them back at start,
    /// in AppConfig's file and folder under the program's data folder.
    /// </summary>
    public class PersistAndRestoreService : IPersistAndRestoreService
    {
        private readonly IFileService _fileService;
        private readonly AppConfig _appConfig;

        public PersistAndRestoreService(IFileService fileService, IOptions<AppConfig> appConfig)
        {
            _fileService = fileService;
            _appConfig = appConfig.Value;
        }

        private string FolderPath => Path.Combine(Members.AppDataFolder, _appConfig.ConfigurationsFolder);

        public void PersistData()
        {
            var properties = new Dictionary<string, string>();
            foreach (DictionaryEntry property in Application.Current.Properties)
            {
                // Keys and values are stored with ToString, and a null value stays null. Anything
                // put back by RestoreData is therefore a string, which is why ThemeSelectorService
                // parses the theme name.
                properties[property.Key.ToString()] = property.Value?.ToString();
            }

            _fileService.Save(FolderPath, _appConfig.AppPropertiesFileName, properties);
        }

        public void RestoreData()
        {
            var properties = _fileService.Read<Dictionary<string, string>>(FolderPath, _appConfig.AppPropertiesFileName);
            // A null result leaves the current properties as they are.
            if (properties != null)
            {
                foreach (var property in properties)
                {
                    // Saved keys overwrite current ones; properties not in the file keep their
                    // values.
                    Application.Current.Properties[property.Key] = property.Value;
                }
            }
        }
    }
}
