/// <summary>
/// NONE is the default, so PersonContainer omits the cleared gender field; Male is 1 because
/// PersonContainer.FormName reads 1 in the saved info as male.
/// </summary>
public enum PersonGender
{
    NONE = 0,
    Male = 1,
    Female = 2
}
