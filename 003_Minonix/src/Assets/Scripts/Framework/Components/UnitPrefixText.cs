/*
 * Unity UI Text whose text setter passes any value that parses as an int through
 * SymbolUtil.FormatNumber before storing it, and stores all other strings unchanged; Awake also
 * turns on best-fit sizing.
 */
using Assets.Scripts.Framework.Utils;
using UnityEngine.UI;

namespace Assets.Scripts.Framework.Components
{
    public class UnitPrefixText : Text {
        public UnitPrefixText()
        {

        }

        protected override void Awake()
        {
            base.Awake();
            base.resizeTextForBestFit = true;
        }

        public override string text
        {
            get
            {
                return base.text;
            }
            set
            {
                int numberToFormat = 0;
                // A value such as "1500" is formatted, while "1.5", "abc" or null fail TryParse
                // and are stored as given.
                if (int.TryParse(value, out numberToFormat))
                {
                    base.text = SymbolUtil.FormatNumber(numberToFormat);
                }
                else
                {
                    base.text = value;
                }
            }
        }
    }
}
