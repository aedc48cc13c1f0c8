/*
 * Base class for the main-screen upgrade buttons' data. Each virtual member gives a neutral
 * default (value 1, cost 0, progress 0, maximum level 1, no buff or skill) that subclasses
 * override.
 */
namespace SydaTia.Game
{
    public class MainGameButtonData
    {
        protected int m_Level = 1;

        /// <summary>
        /// C# dispatches this virtual call to the subclass override before the subclass constructor
        /// body runs, so overriding classes start from saved data; otherwise m_Level stays 1.
        /// </summary>
        public MainGameButtonData()
        {
            SetLevel();
        }

        public virtual void SetLevel()
        {

        }

        public virtual string GetName()
        {
            return string.Empty;
        }

        public virtual BuffEnum GetBuffEnum()
        {
            return BuffEnum.None;
        }

        public virtual SkillType GetSkillEnum()
        {
            return SkillType.None;
        }

        public virtual string GetBuffText()
        {
            return "";
        }

        public int GetLevel()
        {
            return m_Level;
        }

        public virtual double GetValue()
        {
            return 1;
        }

        public virtual string GetValueStr()
        {
            return "";
        }

        public virtual string GetNextLevelValueUpStr()
        {
            return "";
        }

        public virtual double GetUpgradeCost()
        {
            return 0;
        }

        public virtual float GetBigUpgradeProgress()
        {
            return 0;
        }

        public virtual int GetMaxLevel()
        {
            return 1;
        }
    }
}
