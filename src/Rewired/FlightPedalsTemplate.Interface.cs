#pragma warning disable 1591

using System;
using Rewired;

namespace Rewired {
    /// <summary>
    /// An interface providing convenient access to FlightPedalsTemplate <see cref="Rewired.ControllerTemplateAxis"/> properties.
    /// For advanced users. You can use the properties in this interface to get the underlying
    /// <see cref="Rewired.ControllerTemplateAxis"/> for a <see cref="Rewired.ControllerTemplateElement"/>
    /// and use it as a controller map target or any other uses you see fit.
    /// Each element allows access to it's underlying element target(s) you can use to set up controller maps
    /// directly without the need for string element identifier names or element indices.
    /// </summary>
    public interface IFlightPedalsTemplate : IControllerTemplate {

        //Start Axis Interface
        

        /// <summary>
        /// Left pedal
        /// Type: Axis with split axis support
        /// </summary>
        IControllerTemplateAxis leftPedal { get; }

        /// <summary>
        /// Right pedal
        /// Type: Axis with split axis support
        /// </summary>
        IControllerTemplateAxis rightPedal { get; }

        /// <summary>
        /// Slide (Throttle)
        /// Type: Axis
        /// </summary>
        IControllerTemplateAxis slide { get; }
        //End Axis Interface
    }
}
