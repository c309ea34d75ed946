using System;
using System.Collections.Generic;

/**
 *  Used to produce strings for the values created by the Java
 *  SimpleDateFormat class.
 *
 *  Usage example:
 *
 *      SimpleDateFormat format = new SimpleDateFormat("yyyy-MM-dd'T'HH:mm:ssX");
 *      string s = format.Format(DateTime.Now);
 *      // s  is now: "2014-06-09T15:24:28"
 *
 *      SimpleDateFormat format = new SimpleDateFormat("yyyyMMddHHmmss");
 *      string s = format.Format(DateTime.Now);
 *      // s  is now: "20140609152428Z"
 */


namespace PDFjet.NET {
public class SimpleDateFormat
{
    // The format parameter is used to detect which of the two
    // versions of the formating string to use.
    // All other parameters are ignored in this version of the class.
    public SimpleDateFormat(string format)
    {
        this.format = format;
    }


    // This is the method that should be called to obtain a PDF string
    // for a DateTime.Now struct.
    public string Format(DateTime now)
    {
        // Year is not padded, so years below 1000 come out shorter than four digits.
        string s = now.Year.ToString();

        // Only the fifth character of the pattern picks the output: a dash there selects the
        // dashed ISO-style form, anything else the compact form. A pattern shorter than five
        // characters throws IndexOutOfRangeException.
        if (format[4] == '-')  // Identify the 'yyyy-MM-dd' template
        {
            List<string> list = new List<string>();
            list.Add("-");
            list.Add(now.Month.ToString());
            list.Add("-");
            list.Add(now.Day.ToString());
            list.Add("T");
            list.Add(now.Hour.ToString());
            list.Add(":");
            list.Add(now.Minute.ToString());
            list.Add(":");
            list.Add(now.Second.ToString());

            for (int i = 0; i < list.Count; i++)
            {
                string val = list[i];
                // Pads only single-digit numbers; the separators are single characters too, so the
                // digit test keeps "-", "T" and ":" from gaining a zero. For 9 June 15:04:05 this
                // gives "2014-06-09T15:04:05".
                if (val.Length == 1 && char.IsDigit(val[0]))
                {
                    s += "0";
                }
                s += val;
            }
        }
        else
        {
            List<int> list = new List<int>();
            list.Add(now.Month);
            list.Add(now.Day);
            list.Add(now.Hour);
            list.Add(now.Minute);
            list.Add(now.Second);

            for (int i = 0; i < list.Count; i++)
            {
                string val = list[i].ToString();
                if (val.Length == 1)
                {
                    s += "0";
                }
                s += val;
            }

            // Only the compact form ends in "Z", e.g. "20140609150405Z". The time is written as
            // given, without converting it to UTC first.
            s += "Z";
        }

        return s;
    }


    // ************** private ******************

    private string format;

}   // End of SimpleDateFormat.cs
}   // End of namespace PDFjet.NET
