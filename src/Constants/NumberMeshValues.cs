/*
 * Maps a character and a font to a resource path for that character's mesh, and to a table of ring
 * and hole index ranges for the same character. GetMeshPathFor builds the path from string pieces
 * alone: '-', ' ' and digits go to one shared minus mesh, and every other character goes to an
 * Upper or Lower folder according to its case. GetRingsHolesDataFor reads a per-font dictionary
 * that InitRingHolesData builds on the first call. That builder runs one method per font, and each
 * of those runs one small method per character. Characters missing from a font's table, digits
 * included, get the entry stored under '-'.
 */
using UnityEngine;  
using System;
using System.Collections.Generic;

namespace Velterel.Constants
{
    /// <summary>
    /// There are only 10 allowed digits and 4 allowed symbols.
    /// "0" "1" "2" "3" "4" "5" "6" "7" "8" "9" "." "," ":" "-" " "
    /// But we need these symbols "-" " " to show around with animation.
    /// </summary>
	
	public static class NumberMeshValues
    {
        /// <summary>
        /// Selects the glyph set. GetMeshPathFor turns the member name into a folder name through
        /// ToString, and the same value is the outer key of the ring and hole tables. Renaming a
        /// member therefore changes resource paths, and a new member without its own dictionary
        /// builder makes GetRingsHolesDataFor throw KeyNotFoundException for that font.
        /// </summary>
        public enum Font 
        {
            /// <summary>
            /// Appears as the folder "Burbank" in built paths; AddBurbankDictionary fills its
            /// table.
            /// </summary>
            Burbank,
            /// <summary>
            /// Appears as the folder "VAG" in built paths; AddVAGDictionary fills its table.
            /// </summary>
            VAG,
        }
        
        /// <summary>
        /// Root of every path GetMeshPathFor returns. It ends with a slash because the font name is
        /// appended straight after it. These three strings are ordinary static fields, not
        /// constants, so assigning to them at run time changes every path built afterwards.
        /// </summary>
        public static string NumberMeshesPath = "Meshes/Letters/";
          
        /// <summary>
        /// Placed between the font name and the file name for characters that ToUpper leaves
        /// unchanged. It has slashes on both sides because it sits between two bare names.
        /// </summary>
        public static string UpperDir = "/Upper/";
        /// <summary>
        /// Placed for characters that ToUpper changes, so ('q', Font.VAG) gives
        /// "Meshes/Letters/VAG/Lower/q".
        /// </summary>
        public static string LowerDir = "/Lower/";
        
        /// <summary>
        /// Returns a path without a file extension, built only by concatenation; nothing here
        /// checks that a mesh exists at that path. The tests run in order: '-', ' ' and digits
        /// never reach the case test, and 'Ñ' and 'ñ' never use their own character as the file
        /// name.
        /// </summary>
        public static string GetMeshPathFor(char c, Font font)
        {
            // Turning the character into a one-character string lets int.TryParse and ToUpper be
            // applied to it; string.Equals on two strings compares ordinally.
            var cString = c.ToString();
            // Receives the parsed number from TryParse, but only the success flag is used.
            int digit;
            
            // Digits such as '7' parse, so they share the minus mesh with '-' and ' '. A lone "-"
            // or " " does not parse as an integer, which is why both are matched by name. Example:
            // ('7', Font.VAG) returns "Meshes/Letters/VAG/minus".
            if (cString.Equals("-") || cString.Equals(" ") || int.TryParse(cString, out digit))
            {
                // No Upper or Lower folder is added: the minus mesh sits directly in the font
                // folder.
                return NumberMeshesPath + font.ToString() + "/minus";   
            }
            
            // Tested before the case check so that the file name is the ASCII name "NSpain" rather
            // than the accented character.
            if (cString.Equals("Ñ"))
            {
                // Example: ('Ñ', Font.Burbank) gives "Meshes/Letters/Burbank/Upper/NSpain".
                return NumberMeshesPath + font.ToString() + UpperDir + "NSpain"; 
            }
            
            // The lower-case counterpart. Without this test, the case check would send 'ñ' to
            // Lower under its own character.
            if (cString.Equals("ñ"))
            {
                // Example: ('ñ', Font.VAG) gives "Meshes/Letters/VAG/Lower/nSpain".
                return NumberMeshesPath + font.ToString() + LowerDir + "nSpain"; 
            }
            
            // Any character that ToUpper leaves unchanged counts as upper case, including
            // characters with no case at all. So '.', ',' and ':' take this branch, and ('.',
            // Font.VAG) gives "Meshes/Letters/VAG/Upper/.". ToUpper here uses the current culture.
            if (cString.ToUpper().Equals(cString))
            {
                // Example: ('A', Font.VAG) gives "Meshes/Letters/VAG/Upper/A".
                return NumberMeshesPath + font.ToString() + UpperDir + cString;   
            }
            
            else
            {
                // Reached only by characters that ToUpper changes. Example: ('b', Font.Burbank)
                // gives "Meshes/Letters/Burbank/Lower/b".
                return NumberMeshesPath + font.ToString() + LowerDir + cString;   
            }
        }
        
        /// <summary>
        /// Holds one glyph's index ranges in two lists, Rings and Holes, and a glyph can have
        /// several of either. In the tables below, VAG 'B' has one ring and two holes, while 'i'
        /// has two rings and no hole.
        /// </summary>
        public class RingsHolesData
        {
            /// <summary>
            /// Both lists start empty, so a glyph given no hole still reports an empty Holes list
            /// rather than null.
            /// </summary>
            public RingsHolesData()
            {
                // Created once per instance; AddRing and AddHole only append to these lists and
                // never replace them.
                Rings = new List<Indexes>();
                Holes = new List<Indexes>();
            }
                
            /// <summary>
            /// Only the setter is private; the list itself is exposed and can be added to.
            /// GetRingsHolesDataFor hands out the cached instance, so a change made through it is
            /// seen by every later lookup of that character and font.
            /// </summary>
            public List<Indexes> Rings {get; private set;}
            /// <summary>
            /// Stays empty for glyphs built with AddRing alone, such as 'C' in both fonts.
            /// </summary>
            public List<Indexes> Holes {get; private set;}
            
            /// <summary>
            /// Appends rather than replaces, so two calls give two entries in Rings, as in the 'Ñ',
            /// 'ñ', 'i' and 'j' tables. The range is stored as given, with no check of order or
            /// overlap.
            /// </summary>
            public void AddRing(int startIndex, int endIndex)
            {
                // Call order sets the order of entries in Rings: the first AddRing call becomes
                // Rings[0].
                Rings.Add(new Indexes(startIndex, endIndex));
            }
            
            /// <summary>
            /// Works like AddRing but fills Holes, again in call order. For Burbank 'B', hole 28–43
            /// is entry 0 and hole 44–59 is entry 1.
            /// </summary>
            public void AddHole(int startIndex, int endIndex)
            {
                Holes.Add(new Indexes(startIndex, endIndex));
            }
        }
        
        /// <summary>
        /// A start and end index pair that cannot change after construction. Within each glyph the
        /// tables place ranges back to back, each starting one past the previous EndIndex (VAG 'A':
        /// ring 0–36, then hole 37–40). The tables therefore treat EndIndex as part of its range,
        /// not one past it.
        /// </summary>
        public class Indexes
        {
            /// <summary>
            /// Values are stored as given; a StartIndex above EndIndex is not rejected.
            /// </summary>
            public Indexes(int startIndex, int endIndex) 
            {
                StartIndex = startIndex;
                EndIndex = endIndex;
            }
            
            /// <summary>
            /// Only the constructor sets this value.
            /// </summary>
            public int StartIndex { get; private set; }
            
            /// <summary>
            /// Only the constructor sets this value; in every table entry it is at least
            /// StartIndex.
            /// </summary>
            public int EndIndex { get; private set; }
        }
        
        /// <summary>
        /// The outer key is the font and the inner key is the character. The field is null until
        /// the first GetRingsHolesDataFor call; InitRingHolesData then fills it and nothing else
        /// assigns it.
        /// </summary>
        private static Dictionary<Font, Dictionary<char, RingsHolesData>> _ringsHolesData;
        
        /// <summary>
        /// Returns the stored instance itself. A character missing from the font's table falls back
        /// to the '-' entry, so digits, '.', ',' and ':' all get a single ring of 0–15 in either
        /// font. A Font value with no table makes the indexer throw KeyNotFoundException.
        /// </summary>
        public static RingsHolesData GetRingsHolesDataFor(char c, Font font)
        {
            // Lazy build: the first call creates the tables for both fonts, whichever font it asks
            // for.
            if (_ringsHolesData == null)
            {
                // Runs at most once, because InitRingHolesData assigns the field before filling
                // it.
                InitRingHolesData();   
            }
            
            // Keys are compared exactly, so 'a' and 'A' are separate entries. Each font's table
            // holds 56 keys: 27 upper-case letters including 'Ñ', 27 lower-case letters including
            // 'ñ', plus '-' and ' '.
            if (_ringsHolesData[font].ContainsKey(c))
            {
                // Example: ('B', Font.VAG) returns the entry with ring 11–37 and holes 0–10 and
                // 38–48.
                return _ringsHolesData[font][c];
            }
            
            else
            {
                // '-' is present in both tables because both font builders call their Minus
                // method. The returned object is the same instance stored under ' '.
                return _ringsHolesData[font]['-'];   
            }
        }
        
        /// <summary>
        /// The outer dictionary must exist before the builders run, because each builder ends by
        /// adding its table to it.
        /// </summary>
        private static void InitRingHolesData()
        {
            // Assigned before the tables are filled, so the field is no longer null while the
            // builders are still running.
            _ringsHolesData = new Dictionary<Font, Dictionary<char, RingsHolesData>>();
           
            // The order of the two builders does not matter, because each adds under its own font
            // key. Calling either one a second time would throw from Dictionary.Add on the
            // repeated key.
            AddVAGDictionary();
            AddBurbankDictionary();
        }
        
        /// <summary>
        /// Gathers one entry per character for the VAG font in a local dictionary, then registers
        /// that dictionary under Font.VAG.
        /// </summary>
        private static void AddVAGDictionary()
        {
            // Filled completely before it is attached to _ringsHolesData at the end of the method.
            var Vag = new Dictionary<char, RingsHolesData>();
            
            // Each helper uses Dictionary.Add, so a second helper for a character already present
            // would throw ArgumentException during the first lookup.
            AddVAGUpperA (Vag);
            AddVAGUpperB (Vag);
            AddVAGUpperC (Vag);
            AddVAGUpperD (Vag);
            AddVAGUpperE (Vag);
            AddVAGUpperF (Vag);
            AddVAGUpperG (Vag);
            AddVAGUpperH (Vag);
            AddVAGUpperI (Vag);
            AddVAGUpperJ (Vag);
            AddVAGUpperK (Vag);
            AddVAGUpperL (Vag);
            AddVAGUpperM (Vag);
            AddVAGUpperN (Vag);
            AddVAGUpperO (Vag);
            AddVAGUpperP (Vag);
            AddVAGUpperQ (Vag);
            AddVAGUpperR (Vag);
            AddVAGUpperS (Vag);
            AddVAGUpperT (Vag);
            AddVAGUpperU (Vag);
            AddVAGUpperV (Vag);
            AddVAGUpperW (Vag);
            AddVAGUpperX (Vag);
            AddVAGUpperY (Vag);
            AddVAGUpperZ (Vag);
            // The 'Ñ' entry is keyed by the accented character itself, which is the char
            // GetRingsHolesDataFor receives, even though its mesh file is named "NSpain".
            AddVAGUpperNSpain (Vag);
            
            // Lower-case letters are keys separate from the upper-case ones above. VAG 'o' and 'O'
            // hold identical ranges but are distinct instances.
            AddVAGLowerA (Vag);
            AddVAGLowerB (Vag);
            AddVAGLowerC (Vag);
            AddVAGLowerD (Vag);
            AddVAGLowerE (Vag);
            AddVAGLowerF (Vag);
            AddVAGLowerG (Vag);
            AddVAGLowerH (Vag);
            AddVAGLowerI (Vag);
            AddVAGLowerJ (Vag);
            AddVAGLowerK (Vag);
            AddVAGLowerL (Vag);
            AddVAGLowerM (Vag);
            AddVAGLowerN (Vag);
            AddVAGLowerO (Vag);
            AddVAGLowerP (Vag);
            AddVAGLowerQ (Vag);
            AddVAGLowerR (Vag);
            AddVAGLowerS (Vag);
            AddVAGLowerT (Vag);
            AddVAGLowerU (Vag);
            AddVAGLowerV (Vag);
            AddVAGLowerW (Vag);
            AddVAGLowerX (Vag);
            AddVAGLowerY (Vag);
            AddVAGLowerZ (Vag);
            AddVAGLowerNSpain (Vag);
            
            // Supplies the '-' and ' ' keys and the fallback entry for every character not listed.
            AddVAGMinus (Vag);
            
            // GetRingsHolesDataFor can find Font.VAG only after this line runs.
            _ringsHolesData.Add (Font.VAG, Vag);
        }
        
        /// <summary>
        /// Ring 0–36 and hole 37–40 together cover 0 through 40 with no gap.
        /// </summary>
        private static void AddVAGUpperA(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 36);
            data.AddHole (37, 40);
            
            dictionary.Add ('A', data);
        }
        
        /// <summary>
        /// The holes sit on both sides of the ring: hole 0–10, then ring 11–37, then hole 38–48.
        /// Ranges are therefore not ordered by start index across Rings and Holes.
        /// </summary>
        private static void AddVAGUpperB(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (11, 37);
            data.AddHole (0, 10);
            data.AddHole (38, 48);
            
            dictionary.Add ('B', data);
        }
        
        private static void AddVAGUpperC(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 39);
            
            dictionary.Add ('C', data);
        }
        
        /// <summary>
        /// As with 'B', the hole comes before the ring: hole 0–10, then ring 11–29.
        /// </summary>
        private static void AddVAGUpperD(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (11, 29);
            data.AddHole (0, 10);
            
            dictionary.Add ('D', data);
        }
        
        private static void AddVAGUpperE(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 40);
            
            dictionary.Add ('E', data);
        }
        
        private static void AddVAGUpperF(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 34);
            
            dictionary.Add ('F', data);
        }
        
        private static void AddVAGUpperG(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 49);
            
            dictionary.Add ('G', data);
        }
        
        private static void AddVAGUpperH(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 39);
            
            dictionary.Add ('H', data);
        }
        
        private static void AddVAGUpperI(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 17);
            
            dictionary.Add ('I', data);
        }
        
        private static void AddVAGUpperJ(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 33);
            
            dictionary.Add ('J', data);
        }
        
        private static void AddVAGUpperK(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 46);
            
            dictionary.Add ('K', data);
        }
        
        private static void AddVAGUpperL(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 23);
            
            dictionary.Add ('L', data);
        }
        
        private static void AddVAGUpperM(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 58);
            
            dictionary.Add ('M', data);
        }
        
        private static void AddVAGUpperN(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 39);
            
            dictionary.Add ('N', data);
        }
        
        /// <summary>
        /// Ring 0–15 and hole 16–31 are two ranges of 16 indexes each. VAG 'o' and both Burbank 'O'
        /// and 'o' use the same values.
        /// </summary>
        private static void AddVAGUpperO(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 15);
            data.AddHole (16, 31);
            
            dictionary.Add ('O', data);
        }
        
        /// <summary>
        /// The hole comes first at 0–10 and the ring follows at 11–34. Burbank 'P' has the ring
        /// first, at 0–20.
        /// </summary>
        private static void AddVAGUpperP(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (11, 34);
            data.AddHole (0, 10);
            
            dictionary.Add ('P', data);
        }
        
        /// <summary>
        /// The ring and the hole split 0–67 into two halves of 34 indexes each: 0–33 and 34–67.
        /// </summary>
        private static void AddVAGUpperQ(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 33);
            data.AddHole (34, 67);
            
            dictionary.Add ('Q', data);
        }
        
        /// <summary>
        /// Hole 38–48 has the same bounds as the second hole of VAG 'B'.
        /// </summary>
        private static void AddVAGUpperR(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 37);
            data.AddHole (38, 48);
            
            dictionary.Add ('R', data);
        }
        
        private static void AddVAGUpperS(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 55);
            
            dictionary.Add ('S', data);
        }
        
        private static void AddVAGUpperT(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 28);
            
            dictionary.Add ('T', data);
        }
        
        private static void AddVAGUpperU(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 35);
            
            dictionary.Add ('U', data);
        }
        
        private static void AddVAGUpperV(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 35);
            
            dictionary.Add ('V', data);
        }
        
        private static void AddVAGUpperW(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 58);
            
            dictionary.Add ('W', data);
        }
        
        private static void AddVAGUpperX(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 55);
            
            dictionary.Add ('X', data);
        }
        
        private static void AddVAGUpperY(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 37);
            
            dictionary.Add ('Y', data);
        }
        
        private static void AddVAGUpperZ(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 37);
            
            dictionary.Add ('Z', data);
        }
        
        /// <summary>
        /// Two rings and no hole: 0–46, then 47–78. Lookups for 'Ñ' reach this entry directly, not
        /// the '-' fallback.
        /// </summary>
        private static void AddVAGUpperNSpain(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 46);
            data.AddRing (47, 78);
            
            dictionary.Add ('Ñ', data);
        }
        
        /// <summary>
        /// Ring 0–32, then hole 33–48, which has 16 indexes.
        /// </summary>
        private static void AddVAGLowerA(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 32);
            data.AddHole (33, 48);
            
            dictionary.Add ('a', data);
        }
        
        /// <summary>
        /// 'b', 'd' and 'p' in this font all use ring 0–33 and hole 34–49.
        /// </summary>
        private static void AddVAGLowerB(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 33);
            data.AddHole (34, 49);
            
            dictionary.Add ('b', data);
        }
        
        private static void AddVAGLowerC(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 39);
            
            dictionary.Add ('c', data);
        }
        
        private static void AddVAGLowerD(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 33);
            data.AddHole (34, 49);
            
            dictionary.Add ('d', data);
        }
        
        /// <summary>
        /// Ring 0–32 and a shorter hole, 33–41, of 9 indexes.
        /// </summary>
        private static void AddVAGLowerE(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 32);
            data.AddHole (33, 41);
            
            dictionary.Add ('e', data);
        }
        
        private static void AddVAGLowerF(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 47);
            
            dictionary.Add ('f', data);
        }
        
        /// <summary>
        /// Ring 0–45, then one hole 46–61. Burbank 'g' has two holes.
        /// </summary>
        private static void AddVAGLowerG(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 45);
            data.AddHole (46, 61);
            
            dictionary.Add ('g', data);
        }
        
        private static void AddVAGLowerH(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 45);
            
            dictionary.Add ('h', data);
        }
        
        /// <summary>
        /// Two rings of 18 and 16 indexes, 0–17 and 18–33. 'j' below uses exactly the same ranges.
        /// </summary>
        private static void AddVAGLowerI(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 17);
            data.AddRing (18, 33);
            
            dictionary.Add ('i', data);
        }
        
        private static void AddVAGLowerJ(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 17);
            data.AddRing (18, 33);
            
            dictionary.Add ('j', data);
        }
        
        private static void AddVAGLowerK(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 47);
            
            dictionary.Add ('k', data);
        }
        
        private static void AddVAGLowerL(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 17);
            
            dictionary.Add ('l', data);
        }
        
        private static void AddVAGLowerM(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 69);
            
            dictionary.Add ('m', data);
        }
        
        private static void AddVAGLowerN(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 43);
            
            dictionary.Add ('n', data);
        }
        
        private static void AddVAGLowerO(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 15);
            data.AddHole (16, 31);
            
            dictionary.Add ('o', data);
        }
        
        private static void AddVAGLowerP(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 33);
            data.AddHole (34, 49);
            
            dictionary.Add ('p', data);
        }
        
        /// <summary>
        /// The hole comes first at 0–15 and the ring follows at 16–49. 'p' puts the ring first at
        /// 0–33 and the hole after it at 34–49.
        /// </summary>
        private static void AddVAGLowerQ(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (16, 49);
            data.AddHole (0, 15);
            
            dictionary.Add ('q', data);
        }
        
        private static void AddVAGLowerR(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 33);
            
            dictionary.Add ('r', data);
        }
        
        private static void AddVAGLowerS(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 51);
            
            dictionary.Add ('s', data);
        }
        
        private static void AddVAGLowerT(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 39);
            
            dictionary.Add ('t', data);
        }
        
        private static void AddVAGLowerU(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 35);
            
            dictionary.Add ('u', data);
        }
        
        private static void AddVAGLowerV(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 36);
            
            dictionary.Add ('v', data);
        }
        
        private static void AddVAGLowerW(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 58);
            
            dictionary.Add ('w', data);
        }
        
        private static void AddVAGLowerX(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 55);
            
            dictionary.Add ('x', data);
        }
        
        private static void AddVAGLowerY(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 40);
            
            dictionary.Add ('y', data);
        }
        
        private static void AddVAGLowerZ(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 45);
            
            dictionary.Add ('z', data);
        }
        
        /// <summary>
        /// Two rings, 0–56 and 57–91, and no hole.
        /// </summary>
        private static void AddVAGLowerNSpain(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 56);
            data.AddRing (57, 91);
            
            dictionary.Add ('ñ', data);
        }
        
        /// <summary>
        /// One instance is stored under two keys, so '-' and ' ' share the same lists; a change
        /// made through either key shows through the other.
        /// </summary>
        private static void AddVAGMinus(Dictionary<char, RingsHolesData> dictionary)
        {
            var minus = new RingsHolesData();
            
            minus.AddRing (0, 15);
            
            // Because this uses Add, no other helper may also add '-' or ' ' to this dictionary.
            dictionary.Add ('-', minus);
            dictionary.Add (' ', minus);
        }
        
        /// <summary>
        /// Mirrors AddVAGDictionary for the Burbank font, with the same 56 keys but its own ranges
        /// for each character.
        /// </summary>
        private static void AddBurbankDictionary()
        {
            // Filled locally and attached to _ringsHolesData only in the last step.
            var Burbank = new Dictionary<char, RingsHolesData>();
            
            // Each helper adds exactly one key except AddBurbankMinus, which adds two. A repeated
            // key throws ArgumentException from Dictionary.Add.
            AddBurbankUpperA (Burbank);
            AddBurbankUpperB (Burbank);
            AddBurbankUpperC (Burbank);
            AddBurbankUpperD (Burbank);
            AddBurbankUpperE (Burbank);
            AddBurbankUpperF (Burbank);
            AddBurbankUpperG (Burbank);
            AddBurbankUpperH (Burbank);
            AddBurbankUpperI (Burbank);
            AddBurbankUpperJ (Burbank);
            AddBurbankUpperK (Burbank);
            AddBurbankUpperL (Burbank);
            AddBurbankUpperM (Burbank);
            AddBurbankUpperN (Burbank);
            AddBurbankUpperO (Burbank);
            AddBurbankUpperP (Burbank);
            AddBurbankUpperQ (Burbank);
            AddBurbankUpperR (Burbank);
            AddBurbankUpperS (Burbank);
            AddBurbankUpperT (Burbank);
            AddBurbankUpperU (Burbank);
            AddBurbankUpperV (Burbank);
            AddBurbankUpperW (Burbank);
            AddBurbankUpperX (Burbank);
            AddBurbankUpperY (Burbank);
            AddBurbankUpperZ (Burbank);
            AddBurbankUpperNSpain (Burbank);
            
            AddBurbankLowerA (Burbank);
            AddBurbankLowerB (Burbank);
            AddBurbankLowerC (Burbank);
            AddBurbankLowerD (Burbank);
            AddBurbankLowerE (Burbank);
            AddBurbankLowerF (Burbank);
            AddBurbankLowerG (Burbank);
            AddBurbankLowerH (Burbank);
            AddBurbankLowerI (Burbank);
            AddBurbankLowerJ (Burbank);
            AddBurbankLowerK (Burbank);
            AddBurbankLowerL (Burbank);
            AddBurbankLowerM (Burbank);
            AddBurbankLowerN (Burbank);
            AddBurbankLowerO (Burbank);
            AddBurbankLowerP (Burbank);
            AddBurbankLowerQ (Burbank);
            AddBurbankLowerR (Burbank);
            AddBurbankLowerS (Burbank);
            AddBurbankLowerT (Burbank);
            AddBurbankLowerU (Burbank);
            AddBurbankLowerV (Burbank);
            AddBurbankLowerW (Burbank);
            AddBurbankLowerX (Burbank);
            AddBurbankLowerY (Burbank);
            AddBurbankLowerZ (Burbank);
            AddBurbankLowerNSpain (Burbank);
            
            // Provides '-' and ' ', along with the fallback for any character missing from the
            // Burbank table.
            AddBurbankMinus (Burbank);
           
            // Font.Burbank lookups would fail until this runs; InitRingHolesData calls this
            // builder before any lookup returns.
            _ringsHolesData.Add (Font.Burbank, Burbank);
        }
        
        /// <summary>
        /// Ring 0–28 and hole 29–34 are contiguous over 0–34.
        /// </summary>
        private static void AddBurbankUpperA(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 28);
            data.AddHole (29, 34);
            
            dictionary.Add ('A', data);
        }
        
        /// <summary>
        /// Two holes of 16 indexes each follow the ring back to back: ring 0–27, then holes 28–43
        /// and 44–59. Unlike VAG 'B', the ring comes first here.
        /// </summary>
        private static void AddBurbankUpperB(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 27);
            data.AddHole (28, 43);
            data.AddHole (44, 59);
            
            dictionary.Add ('B', data);
        }
        
        private static void AddBurbankUpperC(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 39);
            
            dictionary.Add ('C', data);
        }
        
        /// <summary>
        /// The hole, 0–11, comes before the ring, 12–31, the same layout as VAG 'D' but with the
        /// boundary one index later.
        /// </summary>
        private static void AddBurbankUpperD(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (12, 31);
            data.AddHole (0, 11);
            
            dictionary.Add ('D', data);
        }
        
        private static void AddBurbankUpperE(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 47);
            
            dictionary.Add ('E', data);
        }
        
        private static void AddBurbankUpperF(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 36);
            
            dictionary.Add ('F', data);
        }
        
        private static void AddBurbankUpperG(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 44);
            
            dictionary.Add ('G', data);
        }
        
        private static void AddBurbankUpperH(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 38);
            
            dictionary.Add ('H', data);
        }
        
        private static void AddBurbankUpperI(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 15);
            
            dictionary.Add ('I', data);
        }
        
        private static void AddBurbankUpperJ(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 39);
            
            dictionary.Add ('J', data);
        }
        
        private static void AddBurbankUpperK(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 44);
            
            dictionary.Add ('K', data);
        }
        
        private static void AddBurbankUpperL(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 23);
            
            dictionary.Add ('L', data);
        }
        
        private static void AddBurbankUpperM(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 51);
            
            dictionary.Add ('M', data);
        }
        
        private static void AddBurbankUpperN(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 39);
            
            dictionary.Add ('N', data);
        }
        
        private static void AddBurbankUpperO(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 15);
            data.AddHole (16, 31);
            
            dictionary.Add ('O', data);
        }
        
        /// <summary>
        /// The ring comes first at 0–20, followed by a hole of 16 indexes at 21–36.
        /// </summary>
        private static void AddBurbankUpperP(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 20);
            data.AddHole (21, 36);
            
            dictionary.Add ('P', data);
        }
        
        /// <summary>
        /// Ring 0–31, then hole 32–47 of 16 indexes.
        /// </summary>
        private static void AddBurbankUpperQ(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 31);
            data.AddHole (32, 47);
            
            dictionary.Add ('Q', data);
        }
        
        /// <summary>
        /// Ring 0–36, then hole 37–52 of 16 indexes.
        /// </summary>
        private static void AddBurbankUpperR(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 36);
            data.AddHole (37, 52);
            
            dictionary.Add ('R', data);
        }
        
        private static void AddBurbankUpperS(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 55);

            dictionary.Add ('S', data);
        }
        
        private static void AddBurbankUpperT(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 28);
            
            dictionary.Add ('T', data);
        }
        
        private static void AddBurbankUpperU(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 39);
            
            dictionary.Add ('U', data);
        }
        
        private static void AddBurbankUpperV(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 27);
            
            dictionary.Add ('V', data);
        }
        
        private static void AddBurbankUpperW(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 51);
            
            dictionary.Add ('W', data);
        }
        
        private static void AddBurbankUpperX(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 44);
            
            dictionary.Add ('X', data);
        }
        
        private static void AddBurbankUpperY(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 35);
            
            dictionary.Add ('Y', data);
        }
        
        private static void AddBurbankUpperZ(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 39);
            
            dictionary.Add ('Z', data);
        }
        
        /// <summary>
        /// Two rings, 0–15 and 16–48, and no hole; the first ring has 16 indexes.
        /// </summary>
        private static void AddBurbankUpperNSpain(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 15);
            data.AddRing (16, 48);
            
            dictionary.Add ('Ñ', data);
        }
        
        /// <summary>
        /// Ring 0–48, then hole 49–61.
        /// </summary>
        private static void AddBurbankLowerA(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 48);
            data.AddHole (49, 61);
            
            dictionary.Add ('a', data);
        }
        
        /// <summary>
        /// 'b', 'd' and 'p' in this font all use ring 0–35 and hole 36–51.
        /// </summary>
        private static void AddBurbankLowerB(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 35);
            data.AddHole (36, 51);
            
            dictionary.Add ('b', data);
        }
        
        private static void AddBurbankLowerC(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 39);
            
            dictionary.Add ('c', data);
        }
        
        private static void AddBurbankLowerD(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 35);
            data.AddHole (36, 51);
            
            dictionary.Add ('d', data);
        }
        
        /// <summary>
        /// Ring 0–31, then hole 32–43 of 12 indexes.
        /// </summary>
        private static void AddBurbankLowerE(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 31);
            data.AddHole (32, 43);
            
            dictionary.Add ('e', data);
        }
        
        private static void AddBurbankLowerF(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 48);
            
            dictionary.Add ('f', data);
        }
        
        /// <summary>
        /// The only Burbank lower-case entry with two holes: ring 0–67, then holes 68–83 and 84–99,
        /// each of 16 indexes.
        /// </summary>
        private static void AddBurbankLowerG(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 67);
            data.AddHole (68, 83);
            data.AddHole (84, 99);
            
            dictionary.Add ('g', data);
        }
        
        private static void AddBurbankLowerH(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 47);
            
            dictionary.Add ('h', data);
        }
        
        /// <summary>
        /// Two rings of 16 indexes each, 0–15 and 16–31.
        /// </summary>
        private static void AddBurbankLowerI(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 15);
            data.AddRing (16, 31);
            
            dictionary.Add ('i', data);
        }
        
        /// <summary>
        /// Shares the first ring, 0–15, with 'i', but its second ring runs longer, 16–47.
        /// </summary>
        private static void AddBurbankLowerJ(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 15);
            data.AddRing (16, 47);
            
            dictionary.Add ('j', data);
        }
        
        private static void AddBurbankLowerK(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 47);
            
            dictionary.Add ('k', data);
        }
        
        private static void AddBurbankLowerL(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 15);
            
            dictionary.Add ('l', data);
        }
        
        private static void AddBurbankLowerM(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 75);
            
            dictionary.Add ('m', data);
        }
        
        private static void AddBurbankLowerN(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 47);
            
            dictionary.Add ('n', data);
        }
        
        private static void AddBurbankLowerO(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 15);
            data.AddHole (16, 31);
            
            dictionary.Add ('o', data);
        }
        
        private static void AddBurbankLowerP(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 35);
            data.AddHole (36, 51);
            
            dictionary.Add ('p', data);
        }
        
        /// <summary>
        /// The ring comes first at 0–32 and the hole follows at 33–48, while VAG 'q' puts the hole
        /// first.
        /// </summary>
        private static void AddBurbankLowerQ(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 32);
            data.AddHole (33, 48);
            
            dictionary.Add ('q', data);
        }
        
        private static void AddBurbankLowerR(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 31);
            
            dictionary.Add ('r', data);
        }
        
        private static void AddBurbankLowerS(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 55);
            
            dictionary.Add ('s', data);
        }
        
        private static void AddBurbankLowerT(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 57);
            
            dictionary.Add ('t', data);
        }
        
        private static void AddBurbankLowerU(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 47);
            
            dictionary.Add ('u', data);
        }
        
        private static void AddBurbankLowerV(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 27);
            
            dictionary.Add ('v', data);
        }
        
        private static void AddBurbankLowerW(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 48);
            
            dictionary.Add ('w', data);
        }
        
        private static void AddBurbankLowerX(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 44);
            
            dictionary.Add ('x', data);
        }
        
        private static void AddBurbankLowerY(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 31);
            
            dictionary.Add ('y', data);
        }
        
        private static void AddBurbankLowerZ(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 39);
            
            dictionary.Add ('z', data);
        }
        
        /// <summary>
        /// Two rings, 0–34 and 35–65, and no hole.
        /// </summary>
        private static void AddBurbankLowerNSpain(Dictionary<char, RingsHolesData> dictionary)
        {
            var data = new RingsHolesData();
            
            data.AddRing (0, 34);
            data.AddRing (35, 65);
            
            dictionary.Add ('ñ', data);
        }
        
        /// <summary>
        /// Same shape as AddVAGMinus: one ring 0–15 in a single instance shared by '-' and ' '.
        /// </summary>
        private static void AddBurbankMinus(Dictionary<char, RingsHolesData> dictionary)
        {
            var minus = new RingsHolesData();
            
            minus.AddRing (0, 15);
            
            dictionary.Add ('-', minus);
            // Storing the same object under ' ' means a lookup of a space and a lookup of a
            // character missing from the table both return this instance.
            dictionary.Add (' ', minus);
        }
    }
}
