/*
 * Exposes one method that logs a named event through the LANRIDORFlurry singleton.
 */
using Analytics;
using GBNAPI;
using UnityEngine;

public class FlurryAdapter : MonoBehaviour
{
    public void FlurryEventNoParam( string name ){
        LANRIDORFlurry.Instance.pSetEventStr( name );
    }
}
