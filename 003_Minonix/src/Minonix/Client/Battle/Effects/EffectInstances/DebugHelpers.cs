/*
 * Formats an effect and an amount as readable text: the effect type, the signed amount, then the
 * effect's own Amount in brackets with a suffix chosen by AmountValue. For example, type Dmg,
 * amount -30, Percents and Amount 15 give "Dmg -30 (+15%)".
 */
using System.Text;
using Minonix.Client.Battle.Effects.Domain;
using Motor.Shared.Enums;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;

namespace Minonix.Client.Battle.Effects.EffectInstances
{
	public static class DebugHelpers
	{
		public static string GetAmountString(this Effect effect, int amount)
		{
			var sb = new StringBuilder();
			// The format +#;-#;0 prints 5 as +5, -3 as -3 and zero as 0.
			sb.AppendFormat("{0} {1:+#;-#;0}", effect.EffectType, amount);

			switch (effect.AmountValue)
			{
				case AmountValueType.Number:
					sb.AppendFormat(" ({0:+#;-#;0})", effect.Amount);
					break;

				case AmountValueType.Percents:
					sb.AppendFormat(" ({0:+#;-#;0}%)", effect.Amount);
					break;

				case AmountValueType.PercentMaxHp:
					sb.AppendFormat(" ({0:+#;-#;0}%HP)", effect.Amount);
					break;

				// An unknown value kind logs a warning, and the result then lacks the bracketed
				// part.
				default:
					LogService.Warning(null, LogType.Debug, "unknown AmountValueType: {0}",
						effect.AmountValue);
					break;
			}

			return sb.ToString();
		}
	}
}
