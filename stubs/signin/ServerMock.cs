// Stand-in for the app's sign-in server, which this machine does not have: accounts are read from accounts.txt.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace AddictionFree.Droid.Code.Helpers
{
    public static class ServerMock
    {
        public static async Task<bool> SignIn(string username, string password)
        {
            var accounts = await File.ReadAllLinesAsync(Path.Combine(AppContext.BaseDirectory, "accounts.txt"));
            return accounts.Contains(username + " " + password);
        }
    }
}
