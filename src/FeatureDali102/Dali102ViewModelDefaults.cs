/*
 * Supplies three option tables for the DALI 102 view model, each mapping integer keys to strings.
 * Each key comes from ConstantProvider.cw and each value from ResourceText.ct, both called with
 * fixed arguments. Every get builds a new Dictionary, so a caller can change the one it receives
 * without affecting later reads.
 */
namespace FeatureDali102
{
    using System.Collections.Generic;

    public static class Dali102ViewModelDefaults
    {
        /// <summary>
        /// Sixteen entries, with the cw argument running from 0 to 16 and skipping 2, as in the
        /// other two tables.
        /// </summary>
        public static Dictionary<int, string> DefaultConfigurations
        {
            get
            {
                var result = new Dictionary<int, string>();

                // Dictionary.Add throws ArgumentException on a repeated key, so if two cw calls
                // ever returned the same number, reading this property would throw.
                result.Add(ConstantProvider.cw(0), ResourceText.ct(23863));
                result.Add(ConstantProvider.cw(1), ResourceText.ct(23817));
                result.Add(ConstantProvider.cw(3), ResourceText.ct(23833));
                result.Add(ConstantProvider.cw(4), ResourceText.ct(23835));
                result.Add(ConstantProvider.cw(5), ResourceText.ct(23822));
                result.Add(ConstantProvider.cw(6), ResourceText.ct(23829));
                result.Add(ConstantProvider.cw(7), ResourceText.ct(23865));
                result.Add(ConstantProvider.cw(8), ResourceText.ct(23831));
                result.Add(ConstantProvider.cw(9), ResourceText.ct(23809));
                result.Add(ConstantProvider.cw(10), ResourceText.ct(23820));
                result.Add(ConstantProvider.cw(11), ResourceText.ct(23815));
                result.Add(ConstantProvider.cw(12), ResourceText.ct(23810));
                result.Add(ConstantProvider.cw(13), ResourceText.ct(23818));
                result.Add(ConstantProvider.cw(14), ResourceText.ct(23866));
                result.Add(ConstantProvider.cw(15), ResourceText.ct(23827));
                result.Add(ConstantProvider.cw(16), ResourceText.ct(23871));

                return result;
            }
        }

        /// <summary>
        /// Holds the same fifteen pairs as DefaultConfigurations, leaving out only the pair built
        /// from cw(0) and ct(23863).
        /// </summary>
        public static Dictionary<int, string> FadeRateConfigurations
        {
            get
            {
                // Because the table is rebuilt on each get, every cw and ct call runs again on
                // every read, so callers reading it in a loop repeat that work.
                var result = new Dictionary<int, string>();

                result.Add(ConstantProvider.cw(1), ResourceText.ct(23817));
                result.Add(ConstantProvider.cw(3), ResourceText.ct(23833));
                result.Add(ConstantProvider.cw(4), ResourceText.ct(23835));
                result.Add(ConstantProvider.cw(5), ResourceText.ct(23822));
                result.Add(ConstantProvider.cw(6), ResourceText.ct(23829));
                result.Add(ConstantProvider.cw(7), ResourceText.ct(23865));
                result.Add(ConstantProvider.cw(8), ResourceText.ct(23831));
                result.Add(ConstantProvider.cw(9), ResourceText.ct(23809));
                result.Add(ConstantProvider.cw(10), ResourceText.ct(23820));
                result.Add(ConstantProvider.cw(11), ResourceText.ct(23815));
                result.Add(ConstantProvider.cw(12), ResourceText.ct(23810));
                result.Add(ConstantProvider.cw(13), ResourceText.ct(23818));
                result.Add(ConstantProvider.cw(14), ResourceText.ct(23866));
                result.Add(ConstantProvider.cw(15), ResourceText.ct(23827));
                result.Add(ConstantProvider.cw(16), ResourceText.ct(23871));

                return result;
            }
        }

        /// <summary>
        /// Five entries, matching the first five of DefaultConfigurations: cw arguments 0, 1, 3, 4
        /// and 5 with the same ct arguments.
        /// </summary>
        public static Dictionary<int, string> ExtendedFadeTimeMultiplierConfigurations
        {
            get
            {
                var result = new Dictionary<int, string>();

                result.Add(ConstantProvider.cw(0), ResourceText.ct(23863));

                result.Add(ConstantProvider.cw(1), ResourceText.ct(23817));

                result.Add(ConstantProvider.cw(3), ResourceText.ct(23833));

                result.Add(ConstantProvider.cw(4), ResourceText.ct(23835));

                result.Add(ConstantProvider.cw(5), ResourceText.ct(23822));

                return result;
            }
        }
    }
}
