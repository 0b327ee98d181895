/*
 * Defines a void callback signature that receives a sender object and a string.
 */
namespace Pelreza.SpeedTrace.TraceAgent.RemoteObject
{
    public delegate void AnimatorCallbackHandler(object sender, string e);

}
