using System.Collections.Generic;

namespace ConnectionManager {
    /// <summary>
    /// Implementation class of Observer pattern.
    /// </summary>
    public class Model {
        /// <summary>
        /// The list of registered Views.
        /// </summary>
        private List<IView> _observerList;
        /// <summary>
        /// The parent reports to other Models that this Model has been changed.
        /// </summary>
        protected Model _owner = null;
        /// <summary>
        /// Indicates that the Model has notified its observers.
        /// </summary>
        private bool _notifying = false;

        /// <summary>
        /// Standard constructor.
        /// </summary>
        public Model() {
            init();
        }

        /// <summary>
        /// Initialization constructor.
        /// </summary>
        /// <param name="owner">Parent model.</param>
        public Model( Model owner ) {
            _owner = owner;
            init();
        }

        /// <summary>
        /// Attaches a View to the Model.
        /// </summary>
        /// <param name="view">The View to attach.</param>
        public void Attach( IView view ) {
            // Duplicates are not checked; a view attached twice gets two Update calls per Notify.
            // The view is added before Initialize runs.
            _observerList.Add( view );
            view.Initialize( this );
        }

        /// <summary>
        /// Notifies observers of any model changes.
        /// </summary>
        protected virtual void Notify() {
            _notifying = true;

            // The owner is notified first, so changes propagate up the chain before this model's
            // own views update. An owner cycle would recurse without end.
            if( _owner != null ) {
                _owner.Notify();
            }

            // An Attach from inside Update changes the list during enumeration and throws
            // InvalidOperationException.
            foreach( IView view in _observerList ) {
                view.Update( this );
            }
        }

        /// <summary>
        /// Initializes the list of Views.
        /// </summary>
        private void init() {
            _observerList = new List<IView>();
        }
    }
}
