// Stand-in for the VoxelBusters native plug-in's AddressBookContact: a contact of the device's address book; nothing of it is read here.
namespace VoxelBusters.NativePlugins
{
    public class AddressBookContact
    {
    }
}
