using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Patients and staff (issue 7): the hospital's patients come in, queue, are treated room by room
/// and leave; staff are hired, assigned, rested and fired through the screens' buttons.
/// </summary>
public class PeopleTests : GameTest
{
    const int GpX = 14, GpY = 30, PharmacyX = 16, PharmacyY = 22, ReceptionX = 10, ReceptionY = 25;

    /// <summary>
    /// A new local player past the tutorials and a few levels up, with a GP room built (moved to a
    /// free spot and finished with diamonds) and each of the three rooms staffed from the hiring
    /// list.
    /// </summary>
    static void OpenStaffedHospital()
    {
        StartGame();
        LocalLogin();
        TutorialManager.Instance.SkipAllTutorials();
        PlayerProfile.CurrentPlayer.ReceiveExp(2000);
        Assert.True(GameController.Instance.BuyNewRoom(RoomType.GP));
        GameController.Instance.MoveCurrentItemToCell(GpX, GpY);
        Assert.True(GameController.Instance.ConfirmItemPlacement());
        InputManager.Instance.TapCell(GpX, GpY);
        UIController.Instance.RoomUIController.InstantButtonClicked();
        Assert.True(RoomManager.GetPlacedRoomsOfType(RoomType.GP).Count == 1);
        HireAndAssign(GpX, GpY);
        HireAndAssign(PharmacyX, PharmacyY);
        HireAndAssign(ReceptionX, ReceptionY);
    }

    static void Click(Component item)
    {
        item.GetComponentInChildren<Button>().onClick.Invoke();
    }

    /// <summary>Taps the room, opens its staff slot's hiring list, hires the first candidate and assigns them.</summary>
    static Staff HireAndAssign(int x, int y)
    {
        InputManager.Instance.TapCell(x, y);
        Room room = GameController.Instance.CurrentRoom;
        var selection = UIController.Instance.RoomStaffUIController;
        selection.Refresh(0);
        selection.GoToHiringListButtonClicked();
        UIController.Instance.StaffHiringUIController.ToggleVisibility(true);
        Frames(1);
        Click(Live<StaffHiringListItem>());
        Frames(1);
        Click(Live<StaffSelectionListItem>());
        selection.AssignStaffButtonClicked();
        GameController.Instance.RevertToIdle();
        Assert.True(room.IsRoomActive);
        return room.GetStaffAt(0);
    }

    [Fact]
    public void AdmittedPatientsQueueAndAreTreatedRoomByRoom()
    {
        OpenStaffedHospital();
        // Patients arrive at random: wait up to two game minutes for one to be treated in a room.
        Patient first = null;
        for (int second = 0; second < 120 && first == null; second++)
        {
            Program.Run(1f);
            first = PersonManager.PatientsInHospital.FirstOrDefault(p => p.VisitedRooms.Count > 0);
        }
        Assert.NotNull(first);
        Assert.DoesNotContain(first.CurrentTargetRoom.RoomType, first.VisitedRooms);
    }

    [Fact]
    public void AssignedDoctorWorksRestsAndIsFired()
    {
        OpenStaffedHospital();
        Room gp = RoomManager.GetPlacedRoomsOfType(RoomType.GP)[0];
        Staff doctor = gp.GetStaffAt(0);
        Assert.Contains(doctor, StaffManager.Instance.GetActiveStaffMembersOfType(PersonType.Doctor));
        // A full doctor is not sent to rest; one treatment's worth of energy spent makes it possible.
        doctor.EnergyGained(GalvoviaSettings.DoctorEnergyLossPerTreatment);

        InputManager.Instance.TapCell(GpX, GpY);
        UIController.Instance.RoomStaffUIController.Refresh(0);
        UIController.Instance.RoomStaffUIController.GoToCurrentStaffButtonClicked();
        Assert.Same(doctor, GameController.Instance.CurrentPerson);
        var info = Live<StaffInfoUIController>();
        info.RestButtonClicked();
        Assert.True(doctor.IsResting);

        info.FireButtonClicked();
        Live<GenericOptionDialog>().OnConfirmClick();
        Frames(1);
        Assert.DoesNotContain(doctor, StaffManager.Instance.GetStaffMembersOfType(PersonType.Doctor));
        Assert.Null(gp.GetStaffAt(0));
    }
}
