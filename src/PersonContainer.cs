using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Person data container that stores the cross-platform identification, variable data and state data required for being able to reconstruct the current state of the Person object on any platform.
/// </summary>
public class PersonContainer : HospitalItemContainer
{

    /// <summary>
    /// Left out of the JSON while null; PrepareContainerForSave nulls it so the name is rebuilt
    /// from Info on load.
    /// </summary>
    [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
    public string Name;

    /// <summary>
    /// Serialized only when it differs from the default value, so the NONE value set before saving
    /// can be omitted if NONE is the default.
    /// </summary>
    [JsonProperty("gender", DefaultValueHandling = DefaultValueHandling.Ignore)]
    public PersonGender Gender;

    /// <summary>
    /// Array of name pool index and gender. Index 0 is the first name, index 1 is the surname and index 2 is the gender.
    /// </summary>
    [JsonProperty("info")]
    public int[] Info;

    /// <summary>
    /// Happiness value between 0 and <see cref="GalvoviaSettings.MaxStaffHappiness"/>.
    /// </summary>
    [JsonProperty("happiness")]
    public int Happiness;

    /// <summary>
    /// Grid cell X position where the hospital Person is located.
    /// </summary>
    [JsonProperty("grid_x", NullValueHandling = NullValueHandling.Ignore)]
    public int? GridX;

    /// <summary>
    /// Grid cell Y position where the hospital Person is located.
    /// </summary>
    [JsonProperty("grid_y", NullValueHandling = NullValueHandling.Ignore)]
    public int? GridY;
    
    /// <summary>
    /// The Id for the prop the Person was interacting with when container was serialized.
    /// </summary>
    [JsonProperty("current_prop_id", NullValueHandling = NullValueHandling.Ignore)]
    public long? CurrentPropId;

    /// <summary>
    /// The Id for the room the Person was walking towards when container was serialized.
    /// </summary>
    [JsonProperty("current_room_id", NullValueHandling = NullValueHandling.Ignore)]
    public long? CurrentRoomId;

    /// <summary>
    /// Grid cell coordinates where the hospital Person is located. X is in index 0 and Y in 1.
    /// </summary>
    [JsonProperty("coords", NullValueHandling = NullValueHandling.Ignore)]
    public int[] Coords;
    
    /// <summary>
    /// Pool of varying male names.
    /// </summary>
    public static readonly List<string> MaleNamePool = new List<string>()
    {
        "Al",
	    "Aliester",
	    "Albert",
        "Alphonse",
	    "Allan",
	    "Ambrose",
	    "Avery",
        "Ben",
        "Bill",
        "Brian",
        "Bryce",
        "Byron",
        "Borat",
        "Charles",
        "Dan",
        "Darius",
        "Daniel",
        "Eugene",
        "George",
        "Horatio",
        "Ivanho",
        "Jack",
        "Larry",
        "Michael",
        "Mark",
        "Marco",
        "Noah",
        "Oliver",
        "Peter",
        "Robert",
        "Raul",
        "Ryan",
        "Sean",
        "Tarma",
        "Ted",
        "Victor",
        "Vince",
        "Virgil",
        "Zachary",
	    "Adam",
	    "Andreas",
	    "Angelo",
	    "Gabriel",
	    "Ethan",
	    "Luis",
	    "Javier",
	    "Juan",
	    "Julian",
	    "Manuel",
	    "Mateo",
	    "Maksim",
	    "Nicolas",
	    "Ryo",
	    "Samuel"
    };
    
    /// <summary>
    /// Pool of varying female names.
    /// </summary>
    public static readonly List<string> FemaleNamePool = new List<string>()
    {
        "Abigail",
        "Angela",
        "Ada",
        "Alice",
        "Catherine",
        "Courtney",
        "Charlotte",
        "Debrah",
        "Emma",
        "Eri",
        "Erica",
        "Emily",
        "Fio",
        "Fumiko",
        "Helen",
        "Ingrid",
        "Isabella",
        "Karen",
        "Jasmine",
        "Lily",
        "Madison",
        "Marie",
        "Marina",
        "Morgan",
        "Nadine",
        "Naomi",
        "Petra",
        "Sharon",
        "Scarlett",
        "Sophie",
        "Stephanie",
        "Vanessa",
        "Yvonne",
        "Amelia",
        "Celine",
	    "Christina",
	    "Darya",
	    "Elena",
	    "Hannah",
	    "Julia",
	    "Kaede",
	    "Lea",
	    "Lena",
	    "Laura",
	    "Maya",
	    "Nadia",
	    "Nina",
	    "Sarah"
        
    };

    /// <summary>
    /// Pool of varying surnames.
    /// </summary>
    public static readonly List<string> SurnamePool = new List<string>()
    {
        "Anderson",
	    "Bourne",
	    "Brown",
	    "Cobb",
	    "Connell",
	    "Cooke",
	    "Cooper",
	    "Cox",
	    "Darlington",
	    "Dickinson",
	    "Emerson",
	    "Evans",
	    "Gia",
	    "Glover",
	    "Harris",
	    "Hernandez",
	    "Hunt",
	    "Iverson",
	    "Jackson",
	    "Kent",
	    "Knowles",
	    "McCall",
	    "McLaughlin",
	    "Moore",
	    "ONeal",
	    "Pierce",
	    "Potter",
	    "Rogers",
	    "Roth",
	    "Rubio",
	    "Schofield",
	    "Sjorensen",
	    "Sykes",
	    "Tennant",
	    "Trujillo",
	    "Trump",
	    "Turner",
	    "Underwood",
	    "Vang",
	    "Vasquez",
	    "Venders",
	    "Whittaker",
	    "Woodward",
	    "Zeman",
	    "Ziegler",
	    "Bauer",
	    "Bernard",
	    "Dubois",
	    "Dupont",
	    "Durand",
	    "Ivanov",
	    "Jacobs",
	    "Jensen",
	    "Jacobsen",
	    "Korhonen",
	    "Kowalski",
	    "Laine",
	    "Larsen",
	    "Laurent",
	    "Mayer",
	    "Nielsen",
	    "Novak",
	    "Petrov",
	    "Popovski",
	    "Santos",
	    "Silva",
	    "Virtanen",
        "Weber"
    };

    public PersonContainer()
    {
    }

    /// <summary>
    /// Snapshots a live Person; a null person leaves every field at its default.
    /// </summary>
    public PersonContainer(Person person)
    {
        if (person == null)
        {
            return;
        }

        ItemId = person.PersonId;

        // Copied element by element so later changes to the Person's array do not alter the
        // snapshot.
        Info = new int[3];
        Info[0] = person.Info[0];
        Info[1] = person.Info[1];
        Info[2] = person.Info[2];

        Happiness = (int)person.Happiness;

        // Coords stays null when the person has no cell, so UpdateLoadedContainer later fills it
        // from GridX and GridY.
        if (person.CurrentCell != null)
        {
            Coords = new int[2];
            Coords[0] = person.CurrentCell.GridX;
            Coords[1] = person.CurrentCell.GridY;
        }
        else
        {
            Coords = null;
        }

        if (person.CurrentTargetRoom != null)
        {
            CurrentRoomId = person.CurrentTargetRoom.ItemId;
        }
        else
        {
            CurrentRoomId = null;
        }

        if (person.CurrentTargetProp != null)
        {
            CurrentPropId = person.CurrentTargetProp.ItemId;

            // GridX and GridY are set only while the person stands on the prop's center cell, so
            // loading places them on the interaction cell instead.
            if (person.CurrentCell == person.CurrentTargetProp.CenterCell)
            {
                if(person.CurrentTargetProp.CurrentInteractionCell != null)
                {
                    GridX = person.CurrentTargetProp.CurrentInteractionCell.GridX;
                    GridY = person.CurrentTargetProp.CurrentInteractionCell.GridY;
                }
            }
        }
        else
        {
            CurrentPropId = null;
        }

    }
    
    /// <summary>
    /// Initialize a Person object using this container.
    /// </summary>
    /// <param name="person">Person object to initialize from this container.</param>
    public virtual void InitPerson(Person person)
    {
        if (person == null)
        {
            return;
        }

        person.PersonId = ItemId;        

        // The entrance is the fallback position, replaced below only when a saved cell exists in
        // the grid.
        person.CurrentCell = Hospital.Instance.HospitalEntrance;

        person.Name = Name;
        person.Gender = Gender;
        person.Info = new int[3];
        person.Info[0] = Info[0];
        person.Info[1] = Info[1];
        person.Info[2] = Info[2];

        person.Happiness = Happiness;

        person.MovementSpeed = GalvoviaSettings.PersonMovementSpeed;
        person.CurrentPersonState = Person.PersonState.Idle;

        // A value of -1 on either axis counts as no saved cell.
        if (GridX.HasValue && GridX.Value != -1 && GridY.HasValue && GridY.Value != -1)
        { //If container has a grid cell already chosen to walk to, use it

            GridCell cell = GridManager.Instance.GetGridCell(GridX.Value, GridY.Value);
            if (cell != null)
            {
                person.CurrentCell = cell;
            }
        }

        // The second half of the inner condition can never be true once HasValue passed, so only
        // the -1 check filters here.
        if (CurrentPropId.HasValue && (CurrentPropId.Value != -1 || !CurrentPropId.HasValue))
        { //If container has a prop chosen to interact, use it

            Prop targetProp = PropManager.GetPropById(CurrentPropId.Value);
            if (targetProp != null)
            {
                person.CurrentTargetProp = targetProp;
            }
            else
            {
                // A missing prop is logged but does not stop loading; the person simply keeps no
                // target prop.
                Debug.LogError(person.GetName() + " couldn't find prop with ID " + CurrentPropId);
            }
        }

        if (CurrentRoomId.HasValue && (CurrentRoomId.Value != -1 || !CurrentRoomId.HasValue))
        { //If container has a room chosen to walk to, use it

            Room targetRoom = RoomManager.GetRoomById(CurrentRoomId.Value, false);

            if (targetRoom != null)
            {
                person.CurrentTargetRoom = targetRoom;
            }
            else
            {
                Debug.LogError("Couldn't find room with ID " + CurrentRoomId);
            }
        }
        
        // Runs last so the label shows the name after all fields are restored.
        person.ModelController.SetName(person.GetName());
    }

    /// <summary>
    /// Generates a new randomized info array for a person of given gender.
    /// </summary>
    public static int[] GenerateRandomInfo(PersonGender gender)
    {
        int[] info = new int[3];
        if (gender == PersonGender.Male)
        {
            // Range with int arguments excludes the maximum, so the index is always a valid
            // position in the pool.
            info[0] = UnityEngine.Random.Range(0, MaleNamePool.Count);
        }
        else
        {
            info[0] = UnityEngine.Random.Range(0, FemaleNamePool.Count);
        }

        info[1] = UnityEngine.Random.Range(0, SurnamePool.Count);
        // Stored in slot 2 so FormName can pick the pool; FormName treats 1 as male and any other
        // value as female.
        info[2] = (int)gender;
        return info;
    }

    /// <summary>
    /// Builds "first surname" from an Info array. Out-of-range indices fall back to entry 0, e.g.
    /// surname index 500 gives "Anderson". Negative indices are not guarded, and the array must
    /// have at least 3 entries.
    /// </summary>
    public static string FormName(int[] indexes)
    {
        string name = string.Empty;
        int index;
        if (indexes[2] == 1)
        {
            index = indexes[0];
            if (index >= MaleNamePool.Count)
            {
                index = 0;
            }
            name = MaleNamePool[index];
        }
        else
        {
            index = indexes[0];
            if (index >= FemaleNamePool.Count)
            {
                index = 0;
            }
            name = FemaleNamePool[index];
        }

        index = indexes[1];
        if (index >= SurnamePool.Count)
        {
            index = 0;
        }
        string surname = SurnamePool[index];

        string formedName = name + " " + surname;

        return formedName;
    }
    
    /// <summary>
    /// Reconciles the compact Info and Coords arrays with the expanded fields after loading,
    /// whichever format the data arrived in.
    /// </summary>
    public override void UpdateLoadedContainer()
    {
        base.UpdateLoadedContainer();

        if (Info == null)
        {
            // Old data without Info gets a fresh random name, so such a person's name changes on
            // each load until saved.
            Info = GenerateRandomInfo(Gender);
        }
        else
        {
            Gender = (PersonGender)Info[2];
        }

        Name = FormName(Info);

        if (Coords == null)
        {
            // With no coords saved, missing grid values become 0 through GetValueOrDefault.
            Coords = new int[2];
            Coords[0] = GridX.GetValueOrDefault();
            Coords[1] = GridY.GetValueOrDefault();
        }
        else
        {
            GridX = Coords[0];
            GridY = Coords[1];
        }

    }

    /// <summary>
    /// Clears the expanded fields so only the compact arrays are written to JSON.
    /// </summary>
    public override void PrepareContainerForSave()
    {
        base.PrepareContainerForSave();

        if (GridX.HasValue && GridY.HasValue)
        {
            Coords = new int[] { GridX.Value, GridY.Value };
        }

        Name = null;
        Gender = PersonGender.NONE;
        GridX = null;
        GridY = null;
    }

    public virtual Sprite GetPortrait()
    {
        return null;
    }
}
