/*
 * File access keyed by folder path and file name. It offers generic read, save and delete, a
 * bool-returning save and a load for lists of MonitorPreferencesModel stored under one file name,
 * and a step that creates a folder when it is missing.
 */
using System.Collections.Generic;
using VELNOLOR.Core.Models;

namespace VELNOLOR.Core.Contracts.Services
{
    public interface IFileService
    {
        T Read<T>(string folderPath, string fileName);

        void Save<T>(string folderPath, string fileName, T content);

        void Delete(string folderPath, string fileName);

        bool Save_Monitor_Configurations(string fileName, IList<MonitorPreferencesModel> parameterList);

        IList<MonitorPreferencesModel> Get_Monitor_Configurations(string fileName);

        /// <summary>
        /// Creates the folder unless it exists.
        /// </summary>
        void CreateDirIfNotExists(string folderPath);
    }
}
