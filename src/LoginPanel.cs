/*
 * Login panel that takes all its behaviour unchanged from BaseLoginPanel.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class LoginPanel : BaseLoginPanel
	{
	}
}   
