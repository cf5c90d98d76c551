// Stands in for xLua's LuaTable and LuaFunction: C# handles on Lua values, kept in the registry.
using System;
using System.Linq;
using System.Linq.Expressions;
using KeraLua;

namespace XLua
{
    /// <summary>
    /// Unlike xLua's LuaBase, which implements IDisposable so a holder can release its registry
    /// reference at once, this stub has no Dispose: the reference is only queued for release when
    /// the finalizer runs.
    /// </summary>
    public abstract class LuaBase
    {
        protected readonly int luaReference;
        protected readonly LuaEnv luaEnv;

        protected LuaBase(int reference, LuaEnv env)
        {
            luaReference = reference;
            luaEnv = env;
        }

        ~LuaBase()
        {
            luaEnv.releasedRefs.Enqueue(luaReference);
        }

        internal void Push(IntPtr L)
        {
            LuaDLL.Lua.S(L).RawGetInteger(LuaRegistry.Index, luaReference);
        }

        /// <summary>
        /// Calls, protected, the runtime's helper of that name with this value and the arguments,
        /// or with no helper this value itself; the results as C# values.
        /// </summary>
        protected object[] PCall(string helper, object[] args)
        {
            IntPtr L = luaEnv.L;
            luaEnv.ReleaseRefs();
            int oldTop = luaEnv.state.GetTop();
            luaEnv.state.CheckStack(args.Length + 4);
            luaEnv.PushHelper(L, "traceback");
            if (helper != null)
                luaEnv.PushHelper(L, helper);
            Push(L);
            foreach (object arg in args)
                luaEnv.translator.Push(L, arg);
            return luaEnv.PCallResults(oldTop, helper != null ? args.Length + 1 : args.Length);
        }
    }

    public class LuaTable : LuaBase
    {
        internal LuaTable(int reference, LuaEnv env) : base(reference, env) { }

        public T Get<T>(object key)
        {
            object[] results = PCall("get", new[] { key });
            return (T)luaEnv.translator.ConvertTo(results.Length > 0 ? results[0] : null, typeof(T));
        }

        public void Set(object key, object value)
        {
            PCall("set", new[] { key, value });
        }
    }

    public class LuaFunction : LuaBase
    {
        internal LuaFunction(int reference, LuaEnv env) : base(reference, env) { }

        public object[] Call(params object[] args)
        {
            return PCall(null, args ?? new object[0]);
        }

        object CallAs(Type returnType, object[] args)
        {
            object[] results = Call(args);
            if (returnType == typeof(void))
                return null;
            return luaEnv.translator.ConvertTo(results.Length > 0 ? results[0] : null, returnType);
        }

        /// <summary>
        /// A delegate of the given type that calls this function.
        /// </summary>
        internal Delegate ToDelegate(Type delegateType)
        {
            System.Reflection.MethodInfo invoke = delegateType.GetMethod("Invoke");
            ParameterExpression[] parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression call = Expression.Call(Expression.Constant(this),
                typeof(LuaFunction).GetMethod("CallAs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance),
                Expression.Constant(invoke.ReturnType, typeof(Type)),
                Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
            Expression body = invoke.ReturnType == typeof(void) ? (Expression)call : Expression.Convert(call, invoke.ReturnType);
            return Expression.Lambda(delegateType, body, parameters).Compile();
        }
    }
}
