/*
 * Declares an empty _Imports class in the components namespace; its only member, the protected
 * Execute method, has no body and does nothing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using MudBlazor.Extensions;
using Peltevel.Common.Components;

namespace Peltevel.Common.Components 
{
	public class _Imports
	{
		protected void Execute()
		{

		}
	}
}
