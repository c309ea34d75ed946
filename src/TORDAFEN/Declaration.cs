/*
 * Appends a priced work statement to a CSV file and reads one back into memory. DeclarationClass
 * holds the label strings and a list of WorkDeclarationClass rows, each priced as Area times
 * PriceXUnit. writeToCSV appends a blank line, the DeclarationHeader title, a column row, one row
 * per item and a total row. ReadFromCSV finds the title line and parses rows until it reaches the
 * total row, so it needs the same DeclarationHeader and TotalHeader values that were used when
 * writing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
namespace TORDAFEN
{
    public class DeclarationClass
    {
        public string DeclarationHeader;
        public string WorkHeader;
        public string CompanyHeader;
        public string AreaHeader;
        public string UnitHeader;
        public string PriceXUnitHeader;
        public string PriceHeader;
        public string TotalHeader;


        public void writeToCSV(string fileName)
        {
            // The append flag adds a new statement section after any existing file content, and
            // the file is created if it is missing.
            StreamWriter bw = new StreamWriter(fileName, true, System.Text.Encoding.UTF8);

            bw.WriteLine(); //改行一つ
            bw.WriteLine(DeclarationHeader); //工事明細書

            //項目行
            bw.WriteLine(" ," + WorkHeader + "," + CompanyHeader + "," + AreaHeader + "," + UnitHeader + "," + PriceXUnitHeader + "," + PriceHeader);

            //値
            double Total = 0;
            // Every row starts with a blank field, so the name sits in field 1, which is where
            // ReadFromCSV looks for it.
            for (int i = 0; i < Items.Count; i++)
            {
                bw.WriteLine(" ," + Items[i].Name + "," + Items[i].Company + "," + Items[i].Area.ToString() + "," + Items[i].Unit + "," + Items[i].PriceXUnit.ToString()+","+Items[i].GetPrice().ToString());
                // With items priced 37500 and 2000, the total row gets 39500.
                Total += Items[i].GetPrice();
            }

            //合計行
            bw.WriteLine(" ," + TotalHeader + ",,,,,"+Total.ToString());

            // Flushing and closing push the buffered UTF-8 text to disk before the method returns.
            bw.Flush();
            bw.Close();
            bw.Dispose();

        }

        public List<WorkDeclarationClass> Items = new List<WorkDeclarationClass>();

        public void ReadFromCSV(string fileName)
        {
            string s="";
            // The statement read replaces the one held, so opening a project does not append to it.
            Items.Clear();
            using (StreamReader fs = new StreamReader(fileName,System.Text.Encoding.UTF8))
            {
                //工事明細書を検索
                while ((s= fs.ReadLine()) != null && (s != this.DeclarationHeader)) { };
            
            
                // If no line equals DeclarationHeader, the search loop stops at end of file, no
                // later read returns a line, and Items stays empty.
                bool TotalLine = false;
                //項目行を読み飛ばし
                s = fs.ReadLine();
                //工事行を読みだす
                while ((s = fs.ReadLine()) != null && !TotalLine )
                {
                    //,で分割
                    string[] buf = s.Split(',');
                    // Only the total row has TotalHeader in field 1, so it ends parsing; field 6,
                    // the stored price, is never read because GetPrice recomputes it.
                    if (buf[1] == this.TotalHeader)
                    {
                        TotalLine = true;
                    }
                    else
                    {
                        //工事品名を追加する
                        Items.Add(new WorkDeclarationClass(buf[1],buf[2],System.Convert.ToDouble(buf[3]),buf[4],System.Convert.ToDouble(buf[5])));
                    }
                }

            }
        }

        /// <summary>
        /// Reads the first five bytes and matches a byte order mark, falling back to
        /// Encoding.Default when none matches; bytes past a shorter file stay zero.
        /// </summary>
        public static Encoding GetFileEncoding(string srcFile)
        {
            // *** Use Default of Encoding.Default (Ansi CodePage)
            Encoding enc = Encoding.Default;

            // *** Detect byte order mark if any - otherwise assume default
            byte[] buffer = new byte[5];
            FileStream file = new FileStream(srcFile, FileMode.Open, FileAccess.Read);
            file.Read(buffer, 0, 5);
            file.Close();

            if (buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf)
                enc = Encoding.UTF8;
            else if (buffer[0] == 0xfe && buffer[1] == 0xff)
                enc = System.Text.Encoding.BigEndianUnicode;
            else if (buffer[0] == 0xff && buffer[1] == 0xfe)
                enc = System.Text.Encoding.Unicode;
            else if (buffer[0] == 0 && buffer[1] == 0 && buffer[2] == 0xfe && buffer[3] == 0xff)
                enc = new System.Text.UTF32Encoding(true, true);
            else if (buffer[0] == 0x2b && buffer[1] == 0x2f && buffer[2] == 0x76)
                enc = System.Text.Encoding.UTF7;

            return enc;
        }

    }

    //一行分
    public class WorkDeclarationClass
    {
        public string Name = "";
        public string Company = "";
        public double Area;
        public string Unit = "";
        public double PriceXUnit;

        public WorkDeclarationClass() { }
        public WorkDeclarationClass(string name, string company, double area, string unit, double priceXUnit)
        {
            Name = name;
            Company = company;
            Area = area;
            Unit = unit;
            PriceXUnit = priceXUnit;

        }

        /// <summary>
        /// Index 0 to 4 follows the constructor's argument order, one less than the CSV field
        /// number; any other index leaves the row unchanged.
        /// </summary>
        public void SetValueToAttribute(int Index, string Value)
        {
            switch (Index)
            {
                case 0:
                    Name = Value; break;
                case 1:
                    Company = Value; break;
                case 2:
                    Area = System.Convert.ToDouble(Value); break;
                case 3:
                    Unit = Value; break;
                case 4:
                    PriceXUnit = System.Convert.ToDouble (Value) ; break;
                default:
                    return;
            }
        }
    
    
        /// <summary>
        /// An area of 12.5 at 3000 per unit gives 37500.
        /// </summary>
        public double GetPrice (){
            return Area * PriceXUnit;
        }
    }
}
