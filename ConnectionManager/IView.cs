/*
 * Contract for views that are initialized with, and later refreshed from, a Model.
 */
namespace ConnectionManager
{
    public interface IView
    {
        void Update(Model model);

        void Initialize(Model model);
    }
}
