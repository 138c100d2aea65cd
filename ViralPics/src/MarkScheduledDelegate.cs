using ViralPicsDorronor.FBJeetLib;

namespace ViralPics
{
    /// <summary>Tells the photo list that a photo has been posted from the photo dialog.</summary>
    public delegate void MarkScheduledDelegate(VPhoto vphoto);
}
