using System;

namespace Minonix.Client.Utils
{
    public static class StringExt
    {
        /// <summary>
        /// With non-breaking spaces, text layout does not wrap at those spaces.
        /// </summary>
        public static string ToNbspString(this string str)
        {
            return str.Replace(' ', '\u00A0');
        }

        /// <summary>
        /// Cuts the text into maxLength slices. In every slice but the last it searches back up to
        /// 10 characters for a space and puts a newline before it. If there is no space, the
        /// newline goes at the slice's end.
        /// </summary>
        public static string SplitOn(this string value, int maxLength)
        {
            if (value.Length <= maxLength)
                return value;

            var result = string.Empty;
            var partCount = (value.Length + maxLength - 1) / maxLength;

            for (var i = 0; i < partCount; i++)
            {
                var valueSlice = value.Substring(i * maxLength, Math.Min(maxLength, value.Length - i * maxLength));
                if (i != partCount - 1)
                {
                    var counter = 0;
                    for (int j = valueSlice.Length - 1; j >= 0; j--)
                    {
                        if (counter == 10)
                        {
                            valueSlice += "\n";
                            break;
                        }

                        if (valueSlice[j] == ' ')
                        {
                            valueSlice = valueSlice.Insert(j, "\n");
                            break;
                        }
                        counter++;
                    }
                }

                result += valueSlice;
            }

            return result;
        }
    }
}
