/*
 * Defers building a field's typed value until it is first read: the Value getter calls CheckLazy,
 * which runs the subclass's InitValueFromBuffer unless IsParsed is set. Setting Value stores the
 * value and marks it parsed, so assigning Value inside InitValueFromBuffer keeps later reads from
 * parsing again.
 */
using BELLALIN.Types;
using BELLALIN.Types.Helpers;
using BELLALIN.Interfaces.IPC.Fields;

namespace BELLALIN.IPC.Fields
{
    public abstract class FieldWithLazyParsingSupport<T> : AbstractField, IAccessibleByValue<T>
    {
        private T _value;
        protected abstract void InitValueFromBuffer();

        protected bool IsParsed { get; set; }

        public virtual T Value
        {
            get
            {
                CheckLazy();
                return _value;
            }
            protected set
            {
                _value = value;
                IsParsed = true;
            }
        }

        object IAccessibleByValue.Value {
            get {
                // Reading through the non-generic interface still triggers lazy parsing, and value
                // types are boxed.
                return Value;
            }
        }

        protected void CheckLazy()
        {
            if (IsParsed)
                return;
            InitValueFromBuffer();
        }

        public FieldWithLazyParsingSupport(FID fid, RepresentationType type)
            : base(fid, type, null, false)
        {

        }

        public FieldWithLazyParsingSupport(AbstractField other)
            : base(other, true)
        {

        }
        
    }
}
