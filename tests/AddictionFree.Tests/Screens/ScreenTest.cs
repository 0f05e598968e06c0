/*
 * Base class for the screen tests, giving each test its own emulated device and a few shortcuts
 * for reading its state.
 */
using System;
using System.Globalization;
using System.IO;
using AddictionFree.Droid.Code.Helpers;
using AddictionFree.Model;
using Android.Host;
using Android.Widget;

namespace AddictionFree.Tests.Screens
{
    public abstract class ScreenTest : IDisposable
    {
        /// <summary>
        /// Each instance gets a unique temp directory for its device, so no data is shared between
        /// tests.
        /// </summary>
        protected readonly Device Device = new Device(Path.Combine(Path.GetTempPath(), "addictionfree-tests", Guid.NewGuid().ToString("N")));

        protected IDataManager Data => Device.Run(() => DataManager.GetInstance(null));

        protected string Text(string path) => Device.Run(() => ((TextView)Device.Find(path)).Text);

        protected string TopName => Device.Top?.GetType().Name;

        public void Dispose()
        {
            Device.Dispose();
            // Clears the process-wide UI culture so a language set in one test does not carry into
            // the next.
            CultureInfo.DefaultThreadCurrentUICulture = null;
        }
    }
}
