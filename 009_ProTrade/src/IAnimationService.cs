/*
 * Two parameterless calls that start and stop an animation, with no results returned.
 */
namespace ProTrade
{
    public interface IAnimationService
    {
        void StartAnimation();
        void StopAnimation();
    }
}
