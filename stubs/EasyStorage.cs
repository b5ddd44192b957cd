// Replacement for EasyStorage (a community save-device library for XNA, not served by NuGet), with
// only the members the games call. It saves on the local disk: under the user's local data folder
// (Environment.SpecialFolder.LocalApplicationData, so XDG_DATA_HOME moves it), one folder per
// program, then one per container, then the file.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    public delegate void FileAction(Stream stream);

    public enum Language
    {
        English
    }

    public static class EasyStorageSettings
    {
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }

    public enum SaveDeviceEventResponse
    {
        Nothing,
        Prompt,
        Force
    }

    public class SaveDeviceEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response;
    }

    public interface IAsyncSaveDevice
    {
        bool IsReady { get; }
        bool FileExists(string containerName, string fileName);
        void Load(string containerName, string fileName, FileAction loadAction);
        void SaveAsync(string containerName, string fileName, FileAction saveAction);
    }

    public class SaveDevice : GameComponent, IAsyncSaveDevice
    {
        /// <summary>
        /// The program's own folder: each program compiles this file into its own assembly.
        /// </summary>
        private static string root = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            typeof(SaveDevice).Assembly.GetName().Name);

        protected bool selected;

        public SaveDevice()
            : base(null)
        {
        }

        public bool IsReady
        {
            get { return selected; }
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(Path.Combine(root, containerName, fileName));
        }

        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(Path.Combine(root, containerName, fileName)))
            {
                loadAction(stream);
            }
        }

        /// <summary>
        /// Replaces the file with what saveAction writes; done by the time it returns.
        /// </summary>
        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            Directory.CreateDirectory(Path.Combine(root, containerName));
            using (FileStream stream = File.Create(Path.Combine(root, containerName, fileName)))
            {
                saveAction(stream);
            }
        }
    }

    public class SharedSaveDevice : SaveDevice
    {
        private bool prompted;

        public event EventHandler DeviceSelected;
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        /// <summary>
        /// The disk is the only device: it is selected on the next Update.
        /// </summary>
        public void PromptForDevice()
        {
            prompted = true;
        }

        public override void Update(GameTime gameTime)
        {
            if (prompted)
            {
                prompted = false;
                selected = true;
                if (DeviceSelected != null)
                    DeviceSelected(this, EventArgs.Empty);
            }
            base.Update(gameTime);
        }
    }
}
