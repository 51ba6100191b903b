/// <summary>
/// One staff place in a room: the doctor or nurse of a treatment room, or a handyman of a closet.
/// A staff member who was reassigned to another room or fired no longer counts as held.
/// </summary>
public class RoomStaffSlot
{
    public Room Room;
    private Staff staff;

    public RoomStaffSlot(Room room)
    {
        Room = room;
    }

    public Staff Staff
    {
        get
        {
            if (staff != null && (staff.AssignedRoom != Room || staff.IsFired()))
            {
                staff = null;
            }
            return staff;
        }
        set
        {
            staff = value;
        }
    }

    /// <summary>
    /// Closets take handymen; other rooms take a nurse or a doctor as their definition says.
    /// </summary>
    public PersonType GetStaffMemberType()
    {
        if (Room.RoomType == RoomType.HandymanCloset)
        {
            return PersonType.Handyman;
        }
        return RoomDefinition.GetIsRoomDoctorNurse(Room.RoomType) ? PersonType.Nurse : PersonType.Doctor;
    }
}
