/*
 * Web player builds only: the page's src value must equal poop, and the page URL must match an
 * entry of deezNuts, ignoring case. Otherwise it opens an external page and reloads level 0.
 */
using UnityEngine;

public class FuckYou : MonoBehaviour
{
    public string[] deezNuts;
	public string poop;
   
    void Start ()
    {
        if( Application.isWebPlayer )
        {
			if(Application.srcValue != poop) {
				Application.OpenURL("http://maker.example");
				Application.LoadLevel(0);
			}
            int max = deezNuts.Length;
            for( int i = 0; i < max; i++ )
            {   
                if( string.Compare( Application.absoluteURL, deezNuts[i], true ) == 0 )
                    return;
            }
            Application.OpenURL("http://maker.example");
			Application.LoadLevel(0);
        }
    }
}
