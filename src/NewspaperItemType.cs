public enum NewspaperItemType
{
    NONE
}
