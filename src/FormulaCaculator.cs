using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Upgrade prices from a row's formula id (its Formulald column), the level and its price
    /// parameters p0, p1, p2 (the "#"-separated PriceParam):
    /// 1 linear: p0 + p1 × level;
    /// 2 growth: p0 × ((100 + p1) / 100)^level, p1 being a percent per level;
    /// 3 square: p0 + p1 × level + p2 × level².
    /// A missing parameter counts as 0; an unknown formula gives p0.
    /// </summary>
    public static class FormulaCaculator
    {
        private const int LINEAR = 1;
        private const int GROWTH = 2;
        private const int SQUARE = 3;

        public static BigInteger CalcFormulaVal(int formulaId, int level, BigInteger[] priceParams)
        {
            BigInteger p0 = GetParam(priceParams, 0);
            BigInteger p1 = GetParam(priceParams, 1);
            switch (formulaId)
            {
                case LINEAR:
                {
                    return p0 + p1 * level;
                }
                case GROWTH:
                {
                    BigInteger numerator = p0;
                    BigInteger denominator = 1;
                    for (int i = 0; i < level; i++)
                    {
                        numerator = numerator * (p1 + 100);
                        denominator = denominator * 100;
                    }
                    return numerator / denominator;
                }
                case SQUARE:
                {
                    return p0 + p1 * level + GetParam(priceParams, 2) * level * level;
                }
            }
            return p0;
        }

        private static BigInteger GetParam(BigInteger[] priceParams, int index)
        {
            if (priceParams == null || index >= priceParams.Length)
            {
                return 0;
            }
            return priceParams[index];
        }
    }
}
