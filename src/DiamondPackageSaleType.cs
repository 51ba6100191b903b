// The shop card tests PremiumSale.SaleType against DiamondPackageSaleType.Double while the sale
// dialog tests the same field against PremiumSaleType. Two enum types can't be compared, so
// DiamondPackageSaleType names PremiumSaleType, whose Double is the NonPayer sale.
global using DiamondPackageSaleType = PremiumSaleType;
