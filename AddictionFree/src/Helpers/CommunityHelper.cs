/*
 * Serves one community post a day from a blob container reached through a shared access signature,
 * and tracks whether today's post was read. The container holds a count blob and posts named by
 * their index. GetTodayPost reads the count and advances the stored index only when shouldRefresh
 * is true. It then downloads the post at that index modulo the count. IsRead supplies that flag.
 * It is false while no read date exists, and true when ReadingsManager finds the saved read date
 * due for refresh. SetReadDate stores the current UTC time under the key IsRead checks.
 */
using System;
using System.Threading.Tasks;
using AddictionFree.Model;
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json;

namespace AddictionFree.Helpers
{
    public class CommunityHelper
    {
        private readonly CloudBlobContainer container;

        private readonly IDataManager dataManager;

        public CommunityHelper(string sasToken, IDataManager dataManager)
        {
            // The token is appended directly to the endpoint, so it must already be in URI query
            // form.
            this.container = new CloudBlobContainer(new Uri(Constants.Community.ApprovedContainerEndpoint + sasToken));
            this.dataManager = dataManager;
        }

        public async Task<CommunityPost> GetTodayPost(bool shouldRefresh)
        {
            int count;
            // A count blob that does not parse, or a count of zero, gives null instead of a post.
            if (!int.TryParse(await this.container.GetBlockBlobReference(Constants.Community.CountBlobName).DownloadTextAsync(), out count) || count == 0)
            {
                return null;
            }

            var index = this.dataManager.GetInt(Constants.DataKeyNames.ReadingVariables.CommunityIndex, 0);

            if (shouldRefresh)
            {
                // The counter is stored before wrapping, so it keeps growing; calls without
                // refresh reread the same stored value and show the same post.
                index++;
                this.dataManager.PutInt(Constants.DataKeyNames.ReadingVariables.CommunityIndex, index);
            }

            // Wraps the stored counter over the current count, e.g. index 12 with 5 posts reads
            // blob 2.
            index = index % count;

            return JsonConvert.DeserializeObject<CommunityPost>(await container.GetBlockBlobReference(index.ToString()).DownloadTextAsync());
        }
        public static bool IsRead(IDataManager dataManager, out bool shouldRefresh)
        {
            shouldRefresh = false;

            // A post never read yields false with shouldRefresh left false, so the first view does
            // not advance the index.
            if (!IsReadDateSet(dataManager))
            {
                return false;
            }

            if (ReadingsManager.ShouldRefresh(dataManager, Constants.DataKeyNames.ReadingVariables.CommunityReadDate))
            {
                shouldRefresh = true;
                return false;
            }

            return true;
        }

        public static void SetReadDate(IDataManager dataManager)
        {
            DateTimeReader.SaveDate(dataManager, Constants.DataKeyNames.ReadingVariables.CommunityReadDate, DateTime.UtcNow, true);
        }

        private static bool IsReadDateSet(IDataManager dataManager)
        {
            DateTime d;
            return DateTimeReader.TryGetDate(dataManager, Constants.DataKeyNames.ReadingVariables.CommunityReadDate, out d);
        }
    }
}
