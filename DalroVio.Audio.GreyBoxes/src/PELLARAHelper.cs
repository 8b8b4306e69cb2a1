/*
 * Opens a settings file read-only, parses it with GreyBox's BinaryReader overload, then rewrites
 * the label of every used leg into a form prefixed with its id. Any exception during opening or
 * parsing, for example when the stream ends during a numeric read, leads to null instead of a
 * thrown error.
 */
using System;
using System.IO;


namespace DalroVio.Audio.GreyBoxes
{
    public static class PELLARAHelper
    {
        public const string PELLARA_GREYBOX_EXTENSION = ".gyx";

        public static GreyBox GetPELLARASettings(string path)
        {
            try
            {
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    using BinaryReader reader = new BinaryReader(fs);
                    var greybox = new GreyBox();
                    greybox.Parse(reader);

                    foreach (var leg in greybox.Legs)
                    {
                        // The -1 placeholder keeps its label.
                        if (leg.Id != -1)
                        {
                            // An empty label becomes the id plus the two crossover frequencies, so
                            // id 3 with 80 and 2000 gives "Leg(3)_80_2000". Otherwise the id is
                            // prefixed, so "Sub" becomes "Leg(3)_Sub". Assigning Label also
                            // resizes the leg's internal label buffer to fit the new text.
                            leg.Label = leg.Label == string.Empty
                            ? $"Leg({leg.Id})_{leg.XoverFilter.Hpf.Freq}_{leg.XoverFilter.Lpf.Freq}"
                            : $"Leg({leg.Id})_{leg.Label}";
                        }
                            
                    }

                    return greybox;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
