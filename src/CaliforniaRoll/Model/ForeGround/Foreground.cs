/*
 * Abstract foreground object whose subclasses must supply an Update that hides BaseObject's.
 */
namespace CaliforniaRoll.Model.ForeGround
{
    public abstract class ForeGround : BaseObject
    {
        public abstract new void Update();
    }
}
