// Stand-in for the VoxelBusters native plug-in's ShareSheet: what the native share sheet would offer, kept as plain state.
namespace VoxelBusters.NativePlugins
{
    public class ShareSheet
    {
        public string Text { get; set; }

        internal bool HasScreenShot { get; private set; }

        public void AttachScreenShot()
        {
            HasScreenShot = true;
        }
    }
}
