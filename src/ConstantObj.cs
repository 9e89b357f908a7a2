/*
 * Static integer identifiers, one for each booster or reward kind. The values 1 through 12 each
 * appear exactly once, and MagicBook and MagicBroom are grouped apart from the rest.
 */
using UnityEngine;

public class ConstantObj {

	public static int FreeMove = 2;
	public static int MagicWand = 3;
	public static int MagicWizard = 4;
	public static int MagicCombo = 5;
	public static int MagicBat = 6;
	public static int Hourglass = 7;
	
	public static int MagicBook = 1;
	public static int MagicBroom = 10;
	
    public static int Live = 8;
	public static int Gift = 9 ;
	public static int ExtraMove = 11;
	public static int LuckyWheel = 12;
}
