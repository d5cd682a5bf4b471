/*
 * Abstract base for menu parts that present a list of type entries. It tracks the index of the
 * selected entry, a starting and a current parent type, and an optional placeholder entry that
 * stands for all types. CurrentType turns the index into an entry without throwing. IsAllType
 * picks out the placeholder by reference, so GetDescriptionContent can leave it out.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.ORKFramework.UI.Parts
{
    public abstract class BaseSimpleTypeMenuPart : BaseMenuPart
    {
        protected List<BaseLanguageData> types = new List<BaseLanguageData>();
        /// <summary>
        /// Index into types; when it is outside the list, CurrentType gives null rather than an
        /// entry.
        /// </summary>
        protected int currentType = 0;

        protected BaseLanguageData startParentType;
        protected BaseLanguageData currentParentType;

        protected BaseLanguageData allTypeDummy;

        public virtual List<BaseLanguageData> Types { get { return this.types; } set { this.types = value; } }
        public virtual BaseLanguageData CurrentType
        {
            get
            {
                // Guards against a null list and an out-of-range index, e.g. currentType 3 with 3
                // entries returns null instead of throwing.
                if (this.types != null && this.currentType >= 0 && this.currentType < this.types.Count)
                {
                    return this.types[this.currentType];
                }
                return null;
            }
        }

        public virtual BaseLanguageData StartParentType
        {
            get
            {
                return this.startParentType;
            }
            set
            {
                this.startParentType = value;
            }
        }
        public virtual BaseLanguageData CurrentParentType
        {
            get
            {
                return this.currentParentType;
            }
            set
            {
                this.currentParentType = value;
            }
        }

        public virtual BaseLanguageData AllTypeDummy
        {
            get
            {
                return this.allTypeDummy;
            }
            set
            {
                this.allTypeDummy = value;
            }
        }
        public virtual bool IsAllType(BaseLanguageData type)
        {
            // Casting to object compares references and bypasses any overloaded equality operator;
            // with no dummy set, nothing matches, not even a null type.
            return (object)this.allTypeDummy != null && (object)this.allTypeDummy == (object)type;
        }

        public virtual BaseLanguageData GetDescriptionContent(int index)
        {
            // Only ordinary type entries yield description content; the all-type entry gives null.
            // The index is not range checked, so an out-of-range index throws.
            if ((object)this.types[index] != null && this.IsAllType(this.types[index]) == false)
            {
                return this.types[index];
            }
            return null;
        }
    }
}
