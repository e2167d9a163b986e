/*
 * Avatar image bytes with their format; Newtonsoft writes a byte array as a base64 string.
 */
namespace NordaTia.Api.Models.Profile
{
    public class AvatarApiModel
    {
        public string ImageFormat { get; set; }
        public byte[] Base64BinaryData { get; set; }
    }
}
