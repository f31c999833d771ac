using System;
using UnityEngine;
using UniRx;


public class PlayTimer : MonoBehaviour
{

    public long playtime;


    public long seconds;
    public long minutes;
    public long hours;



    /// <summary>
    /// Seconds part of a count in seconds, e.g. 3725 gives 5.
    /// </summary>
    public static long GetSeconds( long time )
    {
        return ( time % 60 );
    }
    public static long GetMinutes( long time )
    {
        // Minutes part, e.g. 3725 gives 62 % 60 = 2.
        return ( ( time / 60 ) % 60 );
    }
    public static long GetHours( long time )
    {
        // Whole hours with no upper wrap, e.g. 3725 gives 1.
        return ( time / 3600 );
    }



    void Start()
    {

        // The first tick fires at once, then one per second; ticks during pause or an open menu
        // are dropped, not queued.
        Observable.Timer( TimeSpan.FromSeconds( 0 ), TimeSpan.FromSeconds( 1 ) )
            .Where( _ => {
                return ( !GameManager.isPause && !Singleton<UIManager>.instance.isAnyActiveMenu );
            } )
            .Subscribe( _ => {

                ++playtime;

                seconds = GetSeconds( playtime );
                minutes = GetMinutes( playtime );
                hours = GetHours( playtime );


            } );

    }

    void Update()
    {
        

    }



}
