/*
 * Seven named tags, numbered 0 (UploadLua) to 6 (UpdateOk) in declaration order.
 */
namespace HotUpdate
{
    public enum PROGRESS_TAG
    {
        UploadLua,
        NotNetwork,
        ReInstall,
        CheckVersioning,
        UpdateListing,
        UpdatePregress,
        UpdateOk
    }
}
