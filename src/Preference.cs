/*
 * Static lookup from a chip colour id to that colour's ten animation names, read as
 * AnimationNames[chip.id][index].
 */
using System.Collections.Generic;
using UnityEngine;

public class Preference : MonoBehaviour
{
    /// <summary>
    /// Each list keeps the same order. Index 0 is the plain chip, 1 the simple bomb, 2 the crystal,
    /// 3 the book, 4 to 7 the hint versions of those four, 8 the crush and 9 the book opening. For
    /// example, CrystalBomb reads index 8, so id 2 plays "bluecrush". Book names are shared by
    /// every colour, and keys 5 and 6 hold identical gray lists. A chip id outside 0 to 6, such as
    /// the -1 or -2 set by CrystalBomb and Enemy, has no entry, so indexing the dictionary with it
    /// throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<int, List<string>> AnimationNames = new Dictionary<int, List<string>>()
    {
        {
            0,
            new List<string>()
            {
                "redchip",
                "redsimplebomb",
                "redcrystal",
                "book",
                "redhint",
                "redsimplebombhint",
                "redcrystalhint",
                "bookhint",
                "redcrush",
                "bookopen"
            }
        },
        {
            1,
            new List<string>()
            {
                "greenchip",
                "greensimplebomb",
                "greencrystal",
                "book",
                "greenhint",
                "greensimplebomhint",
                "greencrystalhint",
                "bookhint",
                "greencrush",
                "bookopen"
            }
        },
        {
            2,
            new List<string>()
            {
                "bluechip",
                "bluesimplebomb",
                "bluecrystal",
                "book",
                "bluehint",
                "bluesimplebombhint",
                "bluecrystalhint",
                "bookhint",
                "bluecrush",
                "bookopen"
            }
        },
        {
            3,
            new List<string>()
            {
                "yellowchip",
                "yellowsimplebomb",
                "yellowcrystal",
                "book",
                "yellowhint",
                "yellowsimplebombhint",
                "yellowcrystalhint",
                "bookhint",
                "yellowcrush",
                "bookopen"
            }
        },
        {
            4,
            new List<string>()
            {
                "purplechip",
                "purplesimplebomb",
                "purplecrystal",
                "book",
                "purplehint",
                "purplesimplebombhint",
                "purplecrystalhint",
                "bookhint",
                "purplecrush",
                "bookopen"
            }
        },
        {
            5,
            new List<string>()
            {
                "graychip",
                "graysimplebomb",
                "graycrystal",
                "book",
                "grayhint",
                "graysimplebombhint",
                "graycrystalhint",
                "bookhint",
                "graycrush",
                "bookopen"
            }
        },
        {
            6,
            new List<string>()
            {
                "graychip",
                "graysimplebomb",
                "graycrystal",
                "book",
                "grayhint",
                "graysimplebombhint",
                "graycrystalhint",
                "bookhint",
                "graycrush",
                "bookopen"
            }
        }
    };
}
