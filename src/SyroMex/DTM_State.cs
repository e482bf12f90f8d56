/*
 * Names the nine numeric states that the State getter returns on both interfaces. The values are
 * written explicitly because each must equal the component's number.
 */
namespace SyroMex
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("9DBAC8C0-D6FA-40B8-BE5A-ED491DE6D7D0")]
    public enum DTM_State
    {
        dtmUp = 0,
        dtmNewCreated = 1,
        dtmNewEnabled = 2,
        dtmExistingCreated = 3,
        dtmRunning = 4,
        dtmConfigured = 5,
        dtmCommunicationSet = 6,
        dtmDestroyed = 7,
        dtmZombie = 8
    }
}
