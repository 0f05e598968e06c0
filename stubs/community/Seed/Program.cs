// Seeds the community server's stand-in (Azurite): the approved container, readable anonymously, with
// the posts of posts.json as blobs 0..n-1 and their number in blob "count".
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json.Linq;

static class Program
{
    static async Task Main(string[] args)
    {
        var posts = JArray.Parse(File.ReadAllText(args.Length > 0 ? args[0] : "posts.json"));
        var client = CloudStorageAccount.Parse("UseDevelopmentStorage=true").CreateCloudBlobClient();
        var container = client.GetContainerReference("approved");
        await container.CreateIfNotExistsAsync(BlobContainerPublicAccessType.Blob, null, null);

        for (int i = 0; i < posts.Count; i++)
        {
            await container.GetBlockBlobReference(i.ToString()).UploadTextAsync(posts[i].ToString());
        }

        await container.GetBlockBlobReference("count").UploadTextAsync(posts.Count.ToString());
        Console.WriteLine($"seeded {posts.Count} posts");
    }
}
