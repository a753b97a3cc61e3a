// Stand-in for the VoxelBusters native plug-in's eShareResult: how the share sheet was left.
namespace VoxelBusters.NativePlugins
{
    public enum eShareResult
    {
        CLOSED
    }
}
