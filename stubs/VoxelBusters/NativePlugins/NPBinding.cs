// Stand-in for the VoxelBusters native plug-in's NPBinding: the plug-in's features.
namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        public static Billing Billing { get; } = new Billing();

        public static Sharing Sharing { get; } = new Sharing();
    }
}
