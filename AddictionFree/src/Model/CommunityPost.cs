/*
 * Mutable holder for one community post, with the creation time kept as a string and the image as
 * raw bytes.
 */
using Newtonsoft.Json;

namespace AddictionFree.Model
{
    public class CommunityPost
    {
        public string Id { get; set; }
        public string CreationTime { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public byte[] Image { get; set; }
    }
}
