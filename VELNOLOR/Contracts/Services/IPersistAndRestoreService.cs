/*
 * Contract for saving application settings on exit and restoring them at start.
 */
namespace VELNOLOR.Contracts.Services
{
    public interface IPersistAndRestoreService
    {
        void PersistData();

        void RestoreData();
    }
}
