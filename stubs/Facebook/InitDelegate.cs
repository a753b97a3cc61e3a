// Stand-in for Facebook.Unity.InitDelegate: called when FB.Init is done.
namespace Facebook.Unity
{
    public delegate void InitDelegate();
}
