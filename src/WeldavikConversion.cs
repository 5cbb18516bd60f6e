/*
 * Parses numbers that may use a comma or a period as the decimal separator by trying the nb-NO
 * culture first and then en-US, and formats them with two decimals and a period.
 */
using System;
using System.Globalization;

namespace ClrLib
{
    public class WeldavikConversion
    {
	    #region Conversion
	    public static double dParseDouble(string sStr)
        {
            double dVal;
            CultureInfo ciNb;
            CultureInfo ciEn;
            NumberStyles nmNumber;
        	
            nmNumber = NumberStyles.Number;
            ciNb = new CultureInfo("nb-NO"); //Decimal delimiter: ","
            ciEn = new CultureInfo("en-US"); //Decimal delimiter: "."
        	
            // Trying nb-NO first settles ambiguous input: "1,5" gives 1.5 there, "1.5" fails there
            // and gives 1.5 under en-US, but "1,500" also reads as 1.5, not 1500.
            if (Double.TryParse(sStr, nmNumber, ciNb, out dVal))
            {
                return dVal;
            }
            if (Double.TryParse(sStr, nmNumber, ciEn, out dVal))
            {
                return dVal;
            }
            // Null, empty or unparsable input gives 0, which looks the same as a real zero;
            // boTryParseDouble reports that case through its result.
            return 0;
        }
	    #endregion
        
        public static bool boTryParseDouble(string sStr, out double dDouble)
        {
            double dVal;
            CultureInfo ciNb;
            CultureInfo ciEn;
            NumberStyles nmNumber;
        	
            nmNumber = NumberStyles.Number;
            ciNb = new CultureInfo("nb-NO"); //Decimal delimiter: ","
            ciEn = new CultureInfo("en-US"); //Decimal delimiter: "."
        	
            if (Double.TryParse(sStr, nmNumber, ciNb, out dVal))
            {
                dDouble= dVal;
                return true;
            }
            if (Double.TryParse(sStr, nmNumber, ciEn, out dVal))
            {
                dDouble= dVal;
                return true;
            }
            dDouble = 0;
            return false;
        }

        public static string sToDoubleString(string sValue)
        {
            // Formats with two decimals in the current culture and then turns any comma into a
            // period, so "1,5" gives "1.50".
            return String.Format("{0:0.00}", dParseDouble(sValue)).Replace(',', '.');
        }
    }
}
