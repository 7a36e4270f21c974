/*
 * Publishes the palette set in the inspector as static colors, so any script can read MyColors.Red
 * and the others. Until this component's Awake runs, each static holds the default transparent
 * black.
 */
using UnityEngine;

public class MyColors : MonoBehaviour {


	public static Color Red;
	public static Color Blue;
	public static Color Green;
	public static Color Yellow;	
	public static Color Brown;	
	public static Color Orange;	
	public static Color White;
	public static Color Black;
	public static Color Grey;
	public static Color Clear;

	public Color _myRed;
	public Color _myBlue;
	public Color _myGreen;
	public Color _myYellow;
	public Color _myBrown;	
	public Color _myOrange;	
	public Color _myWhite;
	public Color _myBlack;
	public Color _myGrey;
	public Color _myClear;

	void Awake(){
		Red = _myRed;
		Blue = _myBlue;
		Green = _myGreen;
		Yellow = _myYellow;
		Brown = _myBrown;
		Orange = _myOrange;
		White = _myWhite;
		Black = _myBlack;
		Grey = _myGrey;
		Clear = _myClear;
	}
}
