using System.Collections.Generic;
using System.Linq;
using Xunit;

public class CatalogueTests
{
    [Fact]
    public void EnumUtilListsEachValueOnceInOrderEvenWhenNamesShareIt()
    {
        var items = EnumUtil.GetValues<WarehouseItemType>();
        Assert.Equal(items.Distinct(), items);
        Assert.Equal(items.OrderBy(i => (int)i), items);
        Assert.Contains(WarehouseItemType.Craft_SuperAntibiotics, items);
        Assert.Equal(items.Length, EnumUtil.GetLength<WarehouseItemType>());
        Assert.True(EnumUtil.IsDefined<SpecialSymptomType>((int)SpecialSymptomType.Cough));
        Assert.False(EnumUtil.IsDefined<SpecialSymptomType>(-1));
    }

    [Fact]
    public void TypeComparersKeyDictionariesByValue()
    {
        var rooms = new Dictionary<RoomType, int>(new RoomTypeComparer()) { { RoomType.GP, 1 } };
        Assert.Equal(1, rooms[RoomType.GP]);
        Assert.False(rooms.ContainsKey(RoomType.XRay));
        var props = new HashSet<PropType>(new PropTypeComparer()) { PropType.Bin, PropType.Bin };
        Assert.Single(props);
        Assert.Equal((int)PatientSubClass.Elder, new PatientSubClassComparer().GetHashCode(PatientSubClass.Elder));
    }
}
