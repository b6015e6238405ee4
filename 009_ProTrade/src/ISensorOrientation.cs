/*
 * Sensor-driven orientation callbacks, one for landscape and one for portrait.
 */
namespace ProTrade
{
    public interface ISensorOrientation
    {
        void OnSensorLanscape();
        void OnSensorPortrait();
    }
}
