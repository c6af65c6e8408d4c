/*
 * An empty placeholder class whose Execute method does nothing.
 */
namespace Peltevel.Map.Components
{
    public class _Imports
    {
        protected void Execute()
        {
        }
    }
}
