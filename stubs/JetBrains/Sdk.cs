// Stand-in for the ReSharper SDK, the host of the unit-test plug-in (011): the SDK types and members
// that the plug-in's actions call, and nothing more. The host itself (its action manager, which
// finds [ActionHandler] classes and calls Update/Execute with the current data context) is not
// rebuilt: a caller that plays the host implements IDataContext and ISolution.
using System;

namespace JetBrains.ActionManagement
{
    /// <summary>Marks a class whose Update/Execute the host calls for an action.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionHandlerAttribute : Attribute
    {
    }

    /// <summary>How the host shows an action (text, state); handed to Update.</summary>
    public class ActionPresentation
    {
    }

    /// <summary>The next handler in the host's chain for the same action.</summary>
    public delegate bool DelegateUpdate();

    public delegate void DelegateExecute();
}

namespace JetBrains.Application.DataContext
{
    /// <summary>The data the host has at hand when an action runs, asked for by constant.</summary>
    public interface IDataContext
    {
        T GetData<T>(DataConstant<T> constant) where T : class;
    }

    public abstract class DataConstant
    {
        protected DataConstant(string name)
        {
            Name = name;
        }

        public string Name { get; }

        internal abstract object GetDataFrom(IDataContext context);
    }

    /// <summary>Names one kind of data of a data context, of type T.</summary>
    public sealed class DataConstant<T> : DataConstant where T : class
    {
        public DataConstant(string name) : base(name)
        {
        }

        internal override object GetDataFrom(IDataContext context)
        {
            return context.GetData(this);
        }
    }

    public static class DataContextExtensions
    {
        /// <summary>Whether the context holds data for every one of the constants.</summary>
        public static bool CheckAllNotNull(this IDataContext context, params DataConstant[] constants)
        {
            foreach (DataConstant constant in constants)
            {
                if (constant.GetDataFrom(context) == null)
                    return false;
            }
            return true;
        }
    }
}

namespace JetBrains.ProjectModel
{
    /// <summary>The solution open in the host.</summary>
    public interface ISolution
    {
    }
}

namespace JetBrains.ProjectModel.DataContext
{
    using JetBrains.Application.DataContext;
    using JetBrains.ProjectModel;

    public static class DataConstants
    {
        public static readonly DataConstant<ISolution> SOLUTION = new DataConstant<ISolution>("SOLUTION");
    }
}

// Namespaces the plug-in's files name in their usings without using a type of them.
namespace JetBrains.Application.UI.Actions.MainMenu.ActionsMenu.MainMenu { }
namespace JetBrains.DocumentManagers { }
namespace JetBrains.IDE { }
namespace JetBrains.TextControl { }
namespace JetBrains.Util { }
