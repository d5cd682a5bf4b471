namespace VeldaRia.ORKFramework
{
    using Makinom;
    /// <summary>
    /// Experience loot.
    /// </summary>
    public class ExperienceLoot : Makinom.ISaveData
    {
        /// <summary>
        /// The experience.
        /// </summary>
        public int experience = 0;
        /// <summary>
        /// The base level.
        /// </summary>
        public int baseLevel = 1;
        /// <summary>
        /// The class level.
        /// </summary>
        public int classLevel = 1;
        /// <summary>
        /// The combatant.
        /// </summary>
        public Combatant forCombatant = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ExperienceLoot"/> class.
        /// </summary>
        /// <param name="exp">Experience.</param>
        /// <param name="level">Base level.</param>
        /// <param name="classLevel">Class level.</param>
        /// <param name="forCombatant">For combatant.</param>
        public ExperienceLoot(int exp, int level, int classLevel, Combatant forCombatant)
        {
            // forCombatant is kept only in memory.
            this.experience = exp;
            this.baseLevel = level;
            this.classLevel = classLevel;
            this.forCombatant = forCombatant;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.ORKFramework.ExperienceLoot"/> class.
        /// </summary>
        /// <param name="data">Data.</param>
        public ExperienceLoot(DataObject data)
        {
            // Fields missing from the data keep their initial values: experience 0 and both levels
            // 1.
            LoadGame(data);
        }

        /// <summary>
        /// Save the data of the object.
        /// </summary>
        public DataObject SaveGame()
        {
            // forCombatant is not saved, so loaded loot always has a null combatant.
            DataObject data = new DataObject();
            data.Set("experience", experience);
            data.Set("baseLevel", baseLevel);
            data.Set("classLevel", classLevel);
            return data;
        }

        /// <summary>
        /// Loads the data to instance.
        /// </summary>
        /// <param name="data">Data.</param>
        public void LoadGame(DataObject data)
        {
            if (data != null)
            {
                data.Get("experience", ref experience);
                data.Get("baseLevel", ref baseLevel);
                data.Get("classLevel", ref classLevel);
            }
        }
    }
}
