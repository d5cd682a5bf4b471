/*
 * Base class that research item types build on. It supplies defaults so each subclass overrides
 * only what it needs: empty text and null icons, no shortcut, one-time and managed-count flags
 * off, research always allowed, and ID -1. Only ResearchFinished must be written by every
 * subclass. Each content getter that takes an owner calls its parameterless version. GetPreview
 * builds a status preview only when the setting has previewable costs.
 */
using UnityEngine;
using System.Collections.Generic;

using VeldaRia.Makinom;

namespace VeldaRia.ORKFramework
{	
	public abstract class BaseResearchItem : BaseTypeData, IContent, ITypeContent, IPortraitContent
	{
		/// <summary>
		/// Only abstract member, so every concrete research type must define what happens when its
		/// research completes.
		/// </summary>
		public abstract void ResearchFinished(ResearchItem researchItem, Combatant combatant, MakinomSchematicAsset schematicAsset);
		
		public virtual bool ResearchOnce
		{
			get { return false; }
		}

		public virtual bool HideResearchTimesLimit
		{
			get { return false; }
        }

        /// <summary>
        /// Off by default; the two count getters below then return 0 unless a subclass overrides
        /// them too.
        /// </summary>
        public virtual bool IsManagedResearchCount
        {
            get { return false; }
        }

        public virtual int GetManagedResearchCount(Combatant owner) { return 0; }
        public virtual int GetManagedResearchTimes(Combatant owner) { return 0; }

        /// <summary>
        /// Default false, so the base class never counts an item as already finished on the first
        /// check.
        /// </summary>
        public virtual bool InitialFinishedCheck(ResearchItem researchItem, Combatant combatant)
		{
			return false;
		}
		
		public virtual bool CanResearch(ResearchItem researchItem, Combatant combatant)
		{
			return true;
		}
		
		/// <summary>
		/// -1 serves as the default ID for types that do not override it.
		/// </summary>
		public virtual int ID
		{
			get { return -1; }
		}
		
		/*
		 * content
		 */
		
		public virtual string GetName()
		{
			return "";
		}
		
		/// <summary>
		/// The owner overload calls the parameterless one, so a subclass that overrides only
		/// GetName() changes both results; the same holds for the other owner overloads.
		/// </summary>
		public virtual string GetName(Combatant owner)
		{
			return this.GetName();
		}
		
		public virtual string GetShortName()
		{
			return "";
		}
		
		public virtual string GetShortName(Combatant owner)
		{
			return this.GetShortName();
		}
		
		public virtual string GetDescription()
		{
			return "";
		}
		
		public virtual string GetDescription(Combatant owner)
		{
			return this.GetDescription();
		}
		
		public virtual string GetIconTextCode()
		{
			return "";
		}
		
		public virtual Texture GetIconTexture()
		{
			return null;
		}
		
		public virtual Sprite GetIconSprite()
		{
			return null;
		}
		
		public virtual string GetCustomContent(string contentKey)
		{
			return "";
		}
		
		public virtual string GetCustomContent(Combatant owner, string contentKey)
		{
			return this.GetCustomContent(contentKey);
        }

        public virtual IContent GetTypeContent()
        {
            return null;
        }

        public virtual IPortrait GetPortrait(PortraitTypeAsset portraitType)
		{
			return null;
		}

        public virtual string GetQuantityText(Combatant owner)
        {
            return this.GetQuantityText();
        }

        public virtual string GetQuantityText()
        {
            return "";
        }

        /// <summary>
        /// Returns null when the setting has no previewable costs. Otherwise the costs are written
        /// into the new preview, the combatant's status then combines values into it, and
        /// CheckStatusValues runs last on the resulting changes.
        /// </summary>
        public virtual StatusPreview GetPreview(ResearchItemSetting setting, Combatant combatant, PreviewSelection selectedPreview)
        {
            StatusPreview statusPreview = null;

            if (setting.HasPreviewableCosts())
            {
                statusPreview = new StatusPreview(combatant, selectedPreview);

                setting.GetCostPreview(combatant, statusPreview);

                combatant.Status.PreviewCombinedStatusValues(statusPreview);

                statusPreview.statusChanges.CheckStatusValues();
            }

            return statusPreview;
        }

        public virtual IShortcut GetShortcutFromUser(Combatant combatant)
        {
            return null;
        }

        public virtual IShortcut GetShortcut()
        {
            return null;
        }

        public override string GetGenericTypeName()
        {
            return ReflectionTypeHandler.GetGenericTypeName(this.GetType());
        }

        /// <summary>
        /// Exact, case-sensitive string comparison against the generic type name of the runtime
        /// type.
        /// </summary>
        public override bool IsType(string type)
        {
            return this.GetGenericTypeName() == type;
        }

		/// <summary>
		/// Empty by default, so the passed list is left unchanged.
		/// </summary>
		public virtual void GetAbilityType(ref List<AbilityType> list, UseableIn useIn)
		{

		}
		
		public virtual void GetAbilityType(AbilityType parentType, ref List<AbilityType> list, UseableIn useIn)
		{
		}
    }
}
