// Stand-in for the VoxelBusters plug-in's GUIScrollView: a scroll view of its immediate-mode GUI helpers; nothing is drawn.
namespace VoxelBusters.Utility
{
    public class GUIScrollView
    {
    }
}
