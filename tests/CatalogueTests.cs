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
}
