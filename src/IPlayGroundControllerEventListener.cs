/*
 * Declares an empty interface, which asks nothing of its implementers.
 */
namespace PlayGround
{
    public interface IPlayGroundControllerEventListener
    {
    }
}
