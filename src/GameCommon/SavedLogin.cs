using System.IO;

namespace GameCommon
{
    /// <summary>
    /// The player's login, kept in a file in the data directory between runs.
    /// </summary>
    public static class SavedLogin
    {
        private const string FILE_NAME = "login.json";

        public static void Delete(string directory)
        {
            File.Delete(Path.Combine(directory, FILE_NAME));
        }
    }
}
