/*
 * Wraps a primary ServiceBase with logger, cache, repository, options, timer and formatter
 * collaborators, storing each in a readonly field and passing the context to the base constructor.
 */
using System;

namespace Metadata
{
public class ServiceHost : ServiceBase
{

	public readonly ServiceBase Primary;
	public readonly Context2 Logger;
	public readonly Context2 Cache;
	public readonly Context2 Repository;
	public readonly IVariable Options;
	public readonly ITimer Timer;
	public readonly IFormatter Formatter;

    public ServiceHost(ServiceBase primary, Context2 logger, Context2 cache, Context2 repository, IVariable options, ITimer timer, IFormatter formatter, Context2 context) : base(context)
	{
		// Each of these five arguments throws ArgumentNullException with its own message code when
		// null, before any field is assigned.
		if (primary == null)
		{
			throw new ArgumentNullException(Messages.GetCode(202506));
		}
		if (logger == null)
		{
			throw new ArgumentNullException(Messages.GetCode(202541));
		}
		if (cache == null)
		{
			throw new ArgumentNullException(Messages.GetCode(24950));
		}
		if (repository == null)
		{
			throw new ArgumentNullException(Messages.GetCode(9134));
		}
		if (options == null)
		{
			throw new ArgumentNullException(Messages.GetCode(202570));
		}
		Primary = primary;
		Logger = logger;
		Cache = cache;
		Repository = repository;
		Options = options;
		// Timer and formatter are stored unchecked, so these two fields can be null.
		Timer = timer;
		Formatter = formatter;
	}
}
}
