/*
 * Decides whether a column's data type, given as a SQL Server type name with precision and scale,
 * may change from an old type to a new one without an explicit conversion. It returns true or
 * false and reports each refusal as a Polish text message through a static delegate. Two overloads
 * read `DSObiekty.KolumnyRow` rows, turn null precision and scale into 0, and pass six plain
 * values to the string overload, which does all the checking. That overload trims and upper-cases
 * both names, then switches on the old type and, inside each case, on the new type. Messages reach
 * a listener only if `LogMessageEvent` has been assigned; otherwise a refusal leaves only the
 * false result.
 */
using System;

namespace AlleVan
{
	public class VELMEFENCheckConversions
	{
		/// <summary>
		/// Static delegate field shared by every caller of this class. Because it is a public field
		/// rather than an event, any code can replace or invoke it. While it is null, `LogMessage`
		/// drops every message.
		/// </summary>
		public static MessageEvent LogMessageEvent;

		/// <summary>
		/// Sends the text with a null sender, wrapped in `MessageEventArgs`. The null check lets
		/// the conversion checks run with no listener attached and avoids a
		/// `NullReferenceException`.
		/// </summary>
		protected static void LogMessage(string msg)
		{
			if (LogMessageEvent != null)
				LogMessageEvent(null, new MessageEventArgs(msg));
		}

		/// <summary>
		/// Checks one row's own change, from its Old definition to its New definition. A null
		/// precision or scale becomes 0. For example, a CHAR row with null `Precyzja_Old` and
		/// `Precyzja_New` 10 is checked as CHAR(0) to CHAR(10), which passes.
		/// </summary>
		public static bool CheckTypeConversionPossible(DSObiekty.KolumnyRow drKolumna)
		{
			return CheckTypeConversionPossible(
				drKolumna.Typ_Old,
				drKolumna.IsPrecyzja_OldNull() ? 0 : drKolumna.Precyzja_Old,
				drKolumna.IsSkala_OldNull()	   ? 0 : drKolumna.Skala_Old,
				drKolumna.Typ_New,
				drKolumna.IsPrecyzja_NewNull() ? 0 : drKolumna.Precyzja_New,
				drKolumna.IsSkala_NewNull()	   ? 0 : drKolumna.Skala_New);
		}

		/// <summary>
		/// Reads only the New fields of both rows. The new definition of `drKolumnaOld` is the
		/// source and the new definition of `drKolumnaNew` is the target; the Old fields of both
		/// rows are ignored. Null precision and scale become 0, as in the single-row overload.
		/// </summary>
		public static bool CheckTypeConversionPossible
			(DSObiekty.KolumnyRow drKolumnaOld,
			 DSObiekty.KolumnyRow drKolumnaNew)
		{
			return CheckTypeConversionPossible(
				drKolumnaOld.Typ_New,
				drKolumnaOld.IsPrecyzja_NewNull() ? 0 : drKolumnaOld.Precyzja_New,
				drKolumnaOld.IsSkala_NewNull()    ? 0 : drKolumnaOld.Skala_New,
				drKolumnaNew.Typ_New,
				drKolumnaNew.IsPrecyzja_NewNull() ? 0 : drKolumnaNew.Precyzja_New,
				drKolumnaNew.IsSkala_NewNull()    ? 0 : drKolumnaNew.Skala_New);
		}


		/// <summary>
		/// Returns false for every pair not listed below, including unknown type names. Precision
		/// and scale matter only for DECIMAL and NUMERIC targets, length-checked string and binary
		/// targets, and REAL to FLOAT. Both type strings must be non-null, since `Trim` is called
		/// on them. Each refusal logs exactly one message.
		/// </summary>
		public static bool CheckTypeConversionPossible(
			string strTypOld, int iPrecyzjaOld, int iSkalaOld, 
			string strTypNew, int iPrecyzjaNew, int iSkalaNew)
		{
			// Starts false, so every branch that only logs a message returns false without setting
			// it again.
			bool blnWynik = false;

			// `Trim` and `ToUpper` make " int " and "Int" match "INT". The messages still show the
			// caller's original, untrimmed strings.
			switch (strTypOld.Trim().ToUpper())
			{
				case "BIGINT":
					// The new type name is normalised again inside each outer case, with the same
					// `Trim` and `ToUpper`.
					switch (strTypNew.Trim().ToUpper())
					{
						case "BIGINT":
						case "BIT":
							blnWynik = true;
							break;
						case "DECIMAL":
						case "NUMERIC":
							// Integer digits are precision minus scale, and a BIGINT needs at
							// least 19 of them. Example: DECIMAL(25,5) gives 20 and is allowed,
							// while DECIMAL(20,2) gives 18 and is refused.
							if (iPrecyzjaNew - iSkalaNew < 19)
								LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}({2}, {3}).",
									strTypOld, strTypNew, iPrecyzjaNew, iSkalaNew));
							else
								blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;

				case "INT":
					switch (strTypNew.Trim().ToUpper())
					{
						case "BIGINT":
						case "INT":
						case "BIT":
							blnWynik = true;
							break;
						case "DECIMAL":
						case "NUMERIC":
							// An INT needs at least 10 integer digits. DECIMAL(12,2) gives 10 and
							// is allowed, while DECIMAL(10,2) gives 8 and is refused.
							if (iPrecyzjaNew - iSkalaNew < 10)
								LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}({2}, {3}).",
									strTypOld, strTypNew, iPrecyzjaNew, iSkalaNew));
							else
								blnWynik = true;
							break;
						// From INT, MONEY and FLOAT are accepted with no precision check.
						// SMALLINT, TINYINT and REAL targets fall to the default and are refused.
						case "MONEY":
						case "FLOAT":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;

					}
					break;

				case "SMALLINT":
					switch (strTypNew.Trim().ToUpper())
					{
						case "BIGINT":
						case "INT":
						case "SMALLINT":
						case "BIT":
							blnWynik = true;
							break;
						case "DECIMAL":
						case "NUMERIC":
							// A SMALLINT needs at least 5 integer digits. DECIMAL(5,0) is allowed,
							// while DECIMAL(6,2) gives 4 and is refused.
							if (iPrecyzjaNew - iSkalaNew < 5)
								LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}({2}, {3}).",
									strTypOld, strTypNew, iPrecyzjaNew, iSkalaNew));
							else
								blnWynik = true;
							break;
						case "MONEY":
						case "SMALLMONEY":
						case "FLOAT":
						case "REAL":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;

				case "TINYINT":
					switch (strTypNew.Trim().ToUpper())
					{
						case "BIGINT":
						case "INT":
						case "SMALLINT":
						case "TINYINT":
						case "BIT":
							blnWynik = true;
							break;
						case "DECIMAL":
						case "NUMERIC":
							// A TINYINT needs at least 3 integer digits. DECIMAL(3,0) is allowed,
							// while DECIMAL(4,2) gives 2 and is refused.
							if (iPrecyzjaNew - iSkalaNew < 3)
								LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}({2}, {3}).",
									strTypOld, strTypNew, iPrecyzjaNew, iSkalaNew));
							else
								blnWynik = true;
							break;
						case "MONEY":
						case "SMALLMONEY":
						case "FLOAT":
						case "REAL":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;

				// BIT is accepted into every listed numeric type without looking at precision.
				// DECIMAL(1,1) therefore passes even though it has no integer digits.
				case "BIT":
					switch (strTypNew.Trim().ToUpper())
					{
						case "BIGINT":
						case "INT":
						case "SMALLINT":
						case "TINYINT":
						case "BIT":
						case "DECIMAL":
						case "NUMERIC":
						case "MONEY":
						case "SMALLMONEY":
						case "FLOAT":
						case "REAL":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;

				case "DECIMAL":
					switch (strTypNew.Trim().ToUpper())
					{
						case "DECIMAL":
						case "NUMERIC":
							// Neither the integer digits nor the scale may shrink. DECIMAL(10,2)
							// to NUMERIC(12,3) gives 9 ≥ 8 and 3 ≥ 2, so it is allowed.
							// DECIMAL(10,2) to DECIMAL(12,1) keeps enough integer digits, but its
							// scale drops from 2 to 1, so it is refused. Any other target,
							// including integer and money types, is refused.
							if (iPrecyzjaNew - iSkalaNew >= iPrecyzjaOld - iSkalaOld && iSkalaNew >= iSkalaOld)
								blnWynik = true;
							else
								LogMessage(string.Format("Nie można niejawnie konwertować z {0}({1}, {2}) do {3}({4}, {5}).",
									strTypOld, iPrecyzjaOld, iSkalaOld, strTypNew, iPrecyzjaNew, iSkalaNew));
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;
				// NUMERIC uses the same two-part rule as DECIMAL and accepts only DECIMAL or
				// NUMERIC targets.
				case "NUMERIC":
					switch (strTypNew.Trim().ToUpper())
					{
						case "DECIMAL":
						case "NUMERIC":
							if(iPrecyzjaNew - iSkalaNew >= iPrecyzjaOld - iSkalaOld && iSkalaNew >= iSkalaOld) 
								blnWynik = true;
							else
								LogMessage(string.Format("Nie można niejawnie konwertować z {0}({1}, {2}) do {3}({4}, {5}).",
									strTypOld, iPrecyzjaOld, iSkalaOld, strTypNew, iPrecyzjaNew, iSkalaNew));
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;

				case "MONEY":
					switch (strTypNew.Trim().ToUpper())
					{
						case "DECIMAL":
						case "NUMERIC":
							// MONEY needs at least 19 integer digits and a scale of at least 4.
							// DECIMAL(23,4) gives 19 and 4, so it is allowed. DECIMAL(22,4) gives
							// 18 and is refused, and so is DECIMAL(25,3), whose scale is 3.
							if (iPrecyzjaNew - iSkalaNew >= 19 && iSkalaNew >= 4)
								blnWynik = true;
							else
								LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}({2}, {3}).",
									strTypOld, strTypNew, iPrecyzjaNew, iSkalaNew));
							break;
						case "MONEY":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;
				case "SMALLMONEY":
					switch (strTypNew.Trim().ToUpper())
					{
						case "DECIMAL":
						case "NUMERIC":
							// SMALLMONEY needs at least 6 integer digits and a scale of at least
							// 4. DECIMAL(10,4) gives 6 and is allowed, while DECIMAL(10,5) gives 5
							// and is refused. MONEY and SMALLMONEY targets pass without any check.
							if (iPrecyzjaNew - iSkalaNew >= 6 && iSkalaNew >= 4)
								blnWynik = true;
							else
								LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}({2}, {3}).",
									strTypOld, strTypNew, iPrecyzjaNew, iSkalaNew));
							break;
						case "MONEY":
						case "SMALLMONEY":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;

				// FLOAT goes only to FLOAT, and precision is not compared here, so any FLOAT
				// precision pair is accepted.
				case "FLOAT":
					switch (strTypNew.Trim().ToUpper())
					{
						case "FLOAT":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;
				case "REAL":
					switch (strTypNew.Trim().ToUpper())
					{
						case "FLOAT":
							// REAL to FLOAT compares the precision numbers directly. When both
							// were null in the row, both are 0 and the check passes. REAL to REAL
							// passes without a check.
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "REAL":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;

				// DATETIME goes only to DATETIME. SMALLDATETIME, below, may also go to DATETIME,
				// but not the other way.
				case "DATETIME":
					switch (strTypNew.Trim().ToUpper())
					{
						case "DATETIME":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;
				case "SMALLDATETIME":
					switch (strTypNew.Trim().ToUpper())
					{
						case "DATETIME":
						case "SMALLDATETIME":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;

				// For string sources, each length-bounded target needs a new length at least the
				// old one, while TEXT and NTEXT targets are always accepted. Lengths are compared
				// as raw numbers across single-byte and N types. So CHAR(20) to NVARCHAR(10) is
				// refused, and CHAR(20) to NVARCHAR(20) is accepted.
				case "CHAR":
					switch (strTypNew.Trim().ToUpper())
					{
						case "CHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "VARCHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "TEXT":
							blnWynik = true;
							break;
						case "NCHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "NVARCHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "NTEXT":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;
				// VARCHAR follows exactly the same target table and length rule as CHAR.
				case "VARCHAR":
					switch (strTypNew.Trim().ToUpper())
					{
						case "CHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "VARCHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "TEXT":
							blnWynik = true;
							break;
						case "NCHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "NVARCHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "NTEXT":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;

				// TEXT is accepted only as TEXT, so TEXT to NTEXT is refused, although NTEXT to
				// TEXT is accepted further down.
				case "TEXT":
					if (strTypNew.Trim().ToUpper() == "TEXT")
						blnWynik = true;
					else
						LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
							strTypOld, strTypNew));
					break;
				// NCHAR and NVARCHAR use the same table as CHAR and VARCHAR, including moves into
				// CHAR, VARCHAR and TEXT, limited only by the length comparison.
				case "NCHAR":
					switch (strTypNew.Trim().ToUpper())
					{
						case "CHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "VARCHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "TEXT":
							blnWynik = true;
							break;
						case "NCHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "NVARCHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "NTEXT":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;
				case "NVARCHAR":
					switch (strTypNew.Trim().ToUpper())
					{
						case "CHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "VARCHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "TEXT":
							blnWynik = true;
							break;
						case "NCHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "NVARCHAR":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "NTEXT":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;
				// NTEXT may go to TEXT or NTEXT; every length-bounded string target is refused.
				case "NTEXT":
					switch (strTypNew.Trim().ToUpper())
					{
						case "TEXT":
						case "NTEXT":
							blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;

				// Binary sources accept BINARY or VARBINARY targets only when the new length is
				// not smaller. BINARY(16) to VARBINARY(8) is refused.
				case "BINARY":
					switch (strTypNew.Trim().ToUpper())
					{
						case "BINARY":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "VARBINARY":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;
				case "VARBINARY":
					switch (strTypNew.Trim().ToUpper())
					{
						case "BINARY":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						case "VARBINARY":
							if (iPrecyzjaNew < iPrecyzjaOld)
								LogMessage(string.Format("Nie można niejawnie skrocic zakresu typu z {0}({1}) do {2}({3}).",
									strTypOld, iPrecyzjaOld, strTypNew, iPrecyzjaNew));
							else
								blnWynik = true;
							break;
						default:
							LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
							break;
					}
					break;

				// IMAGE is never accepted, not even as IMAGE to IMAGE. The new type name is not
				// looked at, only printed in the message.
				case "IMAGE":
					LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
						strTypOld, strTypNew));
					break;

				// TIMESTAMP is accepted only when the new type is also TIMESTAMP.
				case "TIMESTAMP":
					if (strTypNew.Trim().ToUpper() == "TIMESTAMP")
						blnWynik = true;
					else
						LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
							strTypOld, strTypNew));
					break;

				// Any source name not listed, for example UNIQUEIDENTIFIER, ends here, logs a
				// message and returns false.
				default:
					LogMessage(string.Format("Nie można niejawnie konwertować z {0} do {1}.",
								strTypOld, strTypNew));
					break;
			}

			// The only exit: true only when a branch set the flag, otherwise false after exactly
			// one logged message.
			return blnWynik;
		}
	}
}
