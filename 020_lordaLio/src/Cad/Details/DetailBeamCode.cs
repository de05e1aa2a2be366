/*
 * Parses and rebuilds a semicolon-delimited beam code string. A code with at least eight fields is
 * split into typed properties. A shorter code is kept as it is, and ToString returns it unchanged
 * until a property is set. Every setter switches on delimited output, after which ToString writes
 * the current properties into their field positions and joins all fields with semicolons.
 */
using System.Text;

namespace lordaLio.Cad.Details
{
    [System.Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class DetailBeamCode
    {
        /// <summary>
        /// Keeps the fields of a parsed code, so fields that ToString does not overwrite, such as
        /// 6, 7 and any beyond 11, survive the round trip.
        /// </summary>
        string[] rawCodeData;
        private string beamCode;
        /// <summary>
        /// When false, ToString returns beamCode as it is. Any property setter turns this back on.
        /// </summary>
        private bool useDelimitedOutput;
        private bool useOnTable;
        private bool allowNailing;
        private string grade;
        private string info;
        private string code;
        private bool bottomPlate;
        private string windowCode;
        private string material;
        private LengthCorrectionType straightCut;
        private string name;

        /// <summary>
        /// The constructor goes through the setters, so useDelimitedOutput ends up true here in any
        /// case.
        /// </summary>
        public DetailBeamCode()
        {
            beamCode = string.Empty;
            UseOnTable = true;
            AllowNailing = true;
            Material = string.Empty;
            Grade = string.Empty;
            Info = string.Empty;
            StraightCut = LengthCorrectionType.Normal;
            WindowCode = string.Empty;
            Code = string.Empty;
            BottomPlate = false;
            Name = string.Empty;
            useDelimitedOutput = true;
        }

        public DetailBeamCode(string beamCode) : this()
        {
            this.beamCode = beamCode;
            var values = beamCode.Split(';');

            // Field layout: 0 code, 1 material, 2 straight-cut number, 3 window code, 4 bottom
            // plate, 5 use on table, 8 nailing, 9 grade, 10 info, 11 name.
            if (values.Length >= 8)
            {
                rawCodeData = values;
                // With exactly eight fields, index 8 does not exist and nailing defaults to
                // allowed. An empty field also means allowed; only text other than yes disallows
                // it.
                AllowNailing = values.Length <= 8 || values[8] == string.Empty || values[8].Equals("yes", System.StringComparison.OrdinalIgnoreCase);
                // An empty field means yes for table use, whereas the bottom plate below needs an
                // explicit yes.
                UseOnTable = values[5] == string.Empty || values[5].Equals("yes", System.StringComparison.OrdinalIgnoreCase);
                BottomPlate = values[4].Equals("yes", System.StringComparison.OrdinalIgnoreCase);
                Material = values[1];
                WindowCode = values[3];
                Code = values[0];
                // An empty field maps to enum value 0. Non-numeric text makes int.Parse throw a
                // FormatException.
                StraightCut = (LengthCorrectionType)(values[2] == string.Empty ? 0 : int.Parse(values[2]));

                if (values.Length > 9)
                    Grade = values[9];
                if (values.Length > 10)
                    Info = values[10];
                if (values.Length > 11)
                    Name = values[11];

                useDelimitedOutput = true;
            }
            else
            {
                // Short codes set only the backing field and bypass the Code setter, so
                // useDelimitedOutput stays false. For example, "ABC;X" keeps ToString returning
                // "ABC;X" while Code is "ABC".
                code = values[0];
                useDelimitedOutput = false;
            }
        }

        /// <summary>
        /// A new code gets 14 empty fields. A parsed code of 8 to 11 fields is grown to 12 so
        /// indexes 9 to 11 can be written. The added slots are null, which ToString turns into
        /// empty text.
        /// </summary>
        private void CreateRawCodeData()
        {
            if (rawCodeData == null)
            {
                rawCodeData = new string[14];

                for (int i = 0; i < rawCodeData.Length; i++)
                    rawCodeData[i] = string.Empty;
            }
            else if (rawCodeData.Length < 12)
                System.Array.Resize(ref rawCodeData, 12);
        }

        public bool UseOnTable
        {
            get { return useOnTable; }
            // Like every setter, this marks the output as delimited so ToString rebuilds the
            // string from the properties.
            set
            {
                useOnTable = value;
                useDelimitedOutput = true;
            }
        }

        public bool AllowNailing
        {
            get { return allowNailing; }
            set
            {
                allowNailing = value;
                useDelimitedOutput = true;
            }
        }

        public string Grade
        {
            get { return grade; }
            set
            {
                grade = value;
                useDelimitedOutput = true;
            }
        }

        public string Info
        {
            get { return info; }
            set
            {
                info = value;
                useDelimitedOutput = true;
            }
        }

        public string Code
        {
            get { return code; }
            set
            {
                code = value;
                useDelimitedOutput = true;
            }
        }

        public bool BottomPlate
        {
            get { return bottomPlate; }
            set
            {
                bottomPlate = value;
                useDelimitedOutput = true;
            }
        }

        public string WindowCode
        {
            get { return windowCode; }
            set
            {
                windowCode = value;
                useDelimitedOutput = true;
            }
        }

        public string Material
        {
            get { return material; }
            set
            {
                material = value;
                useDelimitedOutput = true;
            }
        }

        public LengthCorrectionType StraightCut
        {
            get { return straightCut; }
            set
            {
                straightCut = value;
                useDelimitedOutput = true;
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                useDelimitedOutput = true;
            }
        }

        public override string ToString()
        {
            // Without delimited output the original text is returned untouched.
            if (useDelimitedOutput)
                CreateRawCodeData();
            else
                return beamCode;

            rawCodeData[0] = Code;
            rawCodeData[1] = Material;
            rawCodeData[2] = ((int)StraightCut).ToString();
            rawCodeData[3] = WindowCode;

            // Booleans are written as upper-case YES or NO, while parsing accepts yes in any case.
            if (BottomPlate)
                rawCodeData[4] = "YES";
            else
                rawCodeData[4] = "NO";

            if (UseOnTable)
                rawCodeData[5] = "YES";
            else
                rawCodeData[5] = "NO";

            if (AllowNailing)
                rawCodeData[8] = "YES";
            else
                rawCodeData[8] = "NO";

            rawCodeData[9] = Grade;
            rawCodeData[10] = Info;
            rawCodeData[11] = Name;

            var buffer = new StringBuilder();
            // Each field is trimmed and followed by a semicolon. A new code therefore gives 14
            // fields and 13 separators once the trailing semicolon is removed below.
            foreach (string value in rawCodeData)
            {
                var item = value;

                if (string.IsNullOrEmpty(item))
                    item = string.Empty;

                buffer.Append(item.Trim());
                buffer.Append(";");
            }

            string raw = buffer.ToString();
            // The array has at least 12 entries here, so the string is never empty and the final
            // semicolon can always be dropped.
            return raw.Substring(0, raw.Length - 1);
        }
    }
}
