// Stands in for xLua's ObjectTranslator and ObjectTranslatorPool: moves values between C# and Lua.
// C# objects cross as userdata carrying an id, with the members of their type's registered wrap
// (or, with none, its members by reflection); the generated part (src/XLua) adds typed pushes and the
// wraps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using KeraLua;
using KLua = KeraLua.Lua;

namespace XLua
{
    public partial class ObjectTranslator
    {
        public delegate void GetFunc<T>(IntPtr L, int index, out T value);

        readonly LuaEnv luaEnv;
        readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        readonly Dictionary<object, int> objectIds = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        int nextId = 1;
        int cacheRef;
        readonly Dictionary<Type, int> typeMetas = new Dictionary<Type, int>();
        readonly Dictionary<Type, Action<IntPtr, object>> customPush = new Dictionary<Type, Action<IntPtr, object>>();
        readonly Dictionary<Type, Func<IntPtr, int, object>> customGet = new Dictionary<Type, Func<IntPtr, int, object>>();
        readonly Dictionary<Type, LuaTypes> customLuaType = new Dictionary<Type, LuaTypes>();
        // The delegates handed to native code live as long as the translator.
        readonly List<KeraLua.LuaFunction> keepAlive = new List<KeraLua.LuaFunction>();
        LuaDLL.lua_CSFunction gc;

        /// <summary>The generated part: typed pushes and the wraps, registered when the LuaEnv starts.</summary>
        partial void RegisterGenerated(IntPtr L);

        internal ObjectTranslator(LuaEnv env)
        {
            luaEnv = env;
            gc = Gc;
        }

        internal void Init(IntPtr L)
        {
            KLua s = LuaDLL.Lua.S(L);
            s.NewTable();
            s.NewTable();
            s.PushString("v");
            s.SetField(-2, "__mode");
            s.SetMetaTable(-2);
            cacheRef = s.Ref(LuaRegistry.Index);
            s.GetField((int)LuaRegistry.Index, "xlua_helper");
            PushCSFunction(L, FindType);
            s.SetField(-2, "findtype");
            s.Pop(1);
            RegisterGenerated(L);
        }

        public void RegisterPushAndGet<T>(Action<IntPtr, T> push, GetFunc<T> get, LuaTypes luaType)
        {
            customPush[typeof(T)] = (L, o) => push(L, (T)o);
            customGet[typeof(T)] = (L, index) => { T value; get(L, index, out value); return value; };
            customLuaType[typeof(T)] = luaType;
        }

        /// <summary>
        /// Pushes a C# function as a Lua function: exceptions stay in C#, and an error the function
        /// leaves is raised by its Lua closure after it has returned.
        /// </summary>
        internal void PushCSFunction(IntPtr L, LuaDLL.lua_CSFunction f)
        {
            KeraLua.LuaFunction guarded = l => {
                try
                {
                    return f(l);
                }
                catch (Exception e)
                {
                    try { return LuaDLL.Lua.luaL_error(l, "c# exception:" + e.Message); }
                    catch { return 0; }
                }
            };
            keepAlive.Add(guarded);
            luaEnv.PushHelper(L, "wrap");
            LuaDLL.Lua.S(L).PushCFunction(guarded);
            luaEnv.ProtectedCall(L, 1, 1);
        }

        /// <summary>
        /// Enums go to Lua as integers here, and decimal as a float that can lose precision. In
        /// xLua, an enum with no generated push crosses as a userdata of its enum type, and decimal
        /// crosses as a userdata that keeps its full value.
        /// </summary>
        public void Push(IntPtr L, object o)
        {
            KLua s = LuaDLL.Lua.S(L);
            if (o == null)
            {
                s.PushNil();
                return;
            }
            Type type = o.GetType();
            Action<IntPtr, object> push;
            if (customPush.TryGetValue(type, out push))
                push(L, o);
            else if (o is bool)
                s.PushBoolean((bool)o);
            else if (o is string)
                LuaDLL.Lua.lua_pushstring(L, (string)o);
            else if (o is LuaBase)
                ((LuaBase)o).Push(L);
            else if (o is LuaDLL.lua_CSFunction)
                PushCSFunction(L, (LuaDLL.lua_CSFunction)o);
            else if (type.IsEnum)
                s.PushInteger(Convert.ToInt64(o));
            else if (o is float || o is double || o is decimal)
                s.PushNumber(Convert.ToDouble(o));
            else if (type.IsPrimitive && o is IConvertible)
                s.PushInteger(Convert.ToInt64(o));
            else
                PushObject(s, o, type);
        }

        void PushObject(KLua s, object o, Type type)
        {
            int meta = MetaOf(s.Handle, type);
            s.CheckStack(4);
            s.RawGetInteger(LuaRegistry.Index, cacheRef);
            int id;
            if (objectIds.TryGetValue(o, out id))
            {
                if (s.RawGetInteger(-1, id) != LuaType.Nil)
                {
                    s.Remove(-2);
                    return;
                }
                s.Pop(1);
            }
            else
            {
                id = nextId++;
                objects[id] = o;
                objectIds[o] = id;
            }
            Marshal.WriteInt32(s.NewUserData(4), id);
            s.RawGetInteger(LuaRegistry.Index, meta);
            s.SetMetaTable(-2);
            s.PushCopy(-1);
            s.RawSetInteger(-3, id);
            s.Remove(-2);
        }

        /// <summary>The metatable of the type's wrap, or of its members by reflection when it has none.</summary>
        int MetaOf(IntPtr L, Type type)
        {
            if (!typeMetas.ContainsKey(type))
                RegisterObjectByReflection(type, L);
            return typeMetas[type];
        }

        /// <summary>__gc of the userdata: the object goes once no userdata carries it.</summary>
        int Gc(IntPtr L)
        {
            KLua s = LuaDLL.Lua.S(L);
            int id = Marshal.ReadInt32(s.ToUserData(1));
            s.RawGetInteger(LuaRegistry.Index, cacheRef);
            bool carried = s.RawGetInteger(-1, id) != LuaType.Nil;
            s.Pop(2);
            object o;
            if (!carried && objects.TryGetValue(id, out o))
            {
                objects.Remove(id);
                objectIds.Remove(o);
            }
            return 0;
        }

        public object FastGetCSObj(IntPtr L, int index)
        {
            KLua s = LuaDLL.Lua.S(L);
            if (s.Type(index) != LuaType.UserData || s.GetMetaField(index, "__cs") == LuaType.Nil)
                return null;
            s.Pop(1);
            object o;
            objects.TryGetValue(Marshal.ReadInt32(s.ToUserData(index)), out o);
            return o;
        }

        /// <summary>
        /// The Lua value as C#: integers as long, floats as double, strings, booleans, tables and
        /// functions as LuaTable and LuaFunction, userdata as the object it carries.
        /// </summary>
        internal object ToObject(IntPtr L, int index)
        {
            KLua s = LuaDLL.Lua.S(L);
            switch (s.Type(index))
            {
                case LuaType.Boolean:
                    return s.ToBoolean(index);
                case LuaType.Number:
                    return s.IsInteger(index) ? (object)s.ToInteger(index) : s.ToNumber(index);
                case LuaType.String:
                    return LuaDLL.Lua.lua_tostring(L, index);
                case LuaType.Table:
                    s.PushCopy(index);
                    return new LuaTable(s.Ref(LuaRegistry.Index), luaEnv);
                case LuaType.Function:
                    s.PushCopy(index);
                    return new LuaFunction(s.Ref(LuaRegistry.Index), luaEnv);
                case LuaType.UserData:
                    return FastGetCSObj(L, index);
                default:
                    return null;
            }
        }

        public object GetObject(IntPtr L, int index, Type type)
        {
            Func<IntPtr, int, object> get;
            if (customGet.TryGetValue(type, out get))
                return get(L, index);
            return ConvertTo(ToObject(L, index), type);
        }

        public void Get<T>(IntPtr L, int index, out T value)
        {
            value = (T)GetObject(L, index, typeof(T));
        }

        internal object ConvertTo(object o, Type type)
        {
            if (type == typeof(object) || (o == null && !type.IsValueType))
                return o;
            if (o == null)
                return Activator.CreateInstance(type);
            if (type.IsInstanceOfType(o))
                return o;
            Func<IntPtr, int, object> get;
            if (o is LuaTable && customGet.TryGetValue(type, out get))
            {
                ((LuaTable)o).Push(luaEnv.L);
                try { return get(luaEnv.L, -1); }
                finally { luaEnv.state.Pop(1); }
            }
            if (o is LuaTable && type.IsArray)
                return ToArray((LuaTable)o, type.GetElementType());
            if (o is LuaFunction && typeof(Delegate).IsAssignableFrom(type))
                return ((LuaFunction)o).ToDelegate(type);
            if (type.IsEnum && (o is long || o is double))
                return Enum.ToObject(type, Convert.ToInt64(o));
            if (o is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                return Convert.ChangeType(o, type, CultureInfo.InvariantCulture);
            throw new InvalidCastException("cannot convert " + o.GetType().Name + " to " + type.FullName);
        }

        public bool Assignable<T>(IntPtr L, int index)
        {
            return Assignable(L, index, typeof(T));
        }

        internal bool Assignable(IntPtr L, int index, Type type)
        {
            LuaTypes luaType = LuaDLL.Lua.lua_type(L, index);
            LuaTypes wanted;
            if (customLuaType.TryGetValue(type, out wanted) && luaType == wanted)
                return true;
            switch (luaType)
            {
                case LuaTypes.LUA_TNONE:
                case LuaTypes.LUA_TNIL:
                    return !type.IsValueType;
                case LuaTypes.LUA_TUSERDATA:
                    return type.IsInstanceOfType(FastGetCSObj(L, index));
                case LuaTypes.LUA_TNUMBER:
                    return type == typeof(object) || type.IsEnum || type == typeof(decimal) || (type.IsPrimitive && type != typeof(bool) && typeof(IConvertible).IsAssignableFrom(type));
                case LuaTypes.LUA_TSTRING:
                    return type == typeof(string) || type == typeof(object);
                case LuaTypes.LUA_TBOOLEAN:
                    return type == typeof(bool) || type == typeof(object);
                case LuaTypes.LUA_TTABLE:
                    return !customLuaType.ContainsKey(type) && (type.IsAssignableFrom(typeof(LuaTable)) || type.IsArray);
                case LuaTypes.LUA_TFUNCTION:
                    return type.IsAssignableFrom(typeof(LuaFunction)) || typeof(Delegate).IsAssignableFrom(type);
                default:
                    return false;
            }
        }

        public T GetDelegate<T>(IntPtr L, int index) where T : class
        {
            LuaTypes luaType = LuaDLL.Lua.lua_type(L, index);
            if (luaType == LuaTypes.LUA_TNIL || luaType == LuaTypes.LUA_TNONE)
                return null;
            if (luaType != LuaTypes.LUA_TFUNCTION)
                throw new InvalidCastException("a function expected at argument " + index + ", got " + luaType);
            return (T)(object)((LuaFunction)ToObject(L, index)).ToDelegate(typeof(T));
        }

        internal void EndObjectRegister(Type type, IntPtr L)
        {
            KLua s = LuaDLL.Lua.S(L);
            int top = s.GetTop();
            luaEnv.PushHelper(L, "objmeta");
            for (int i = top - 3; i <= top; i++)
                s.PushCopy(i);
            LuaDLL.Lua.lua_pushstring(L, type.FullName);
            PushCSFunction(L, gc);
            luaEnv.ProtectedCall(L, 6, 0);
            s.PushCopy(top - 3);
            typeMetas[type] = s.Ref(LuaRegistry.Index);
            s.SetTop(top - 4);
        }

        internal void EndClassRegister(Type type, IntPtr L)
        {
            KLua s = LuaDLL.Lua.S(L);
            int top = s.GetTop();
            luaEnv.PushHelper(L, "classmeta");
            for (int i = top - 3; i <= top; i++)
                s.PushCopy(i);
            LuaDLL.Lua.lua_pushstring(L, type.FullName.Replace('+', '.'));
            luaEnv.ProtectedCall(L, 5, 0);
            s.SetTop(top - 4);
        }
    }

    public class ObjectTranslatorPool
    {
        public static readonly ObjectTranslatorPool Instance = new ObjectTranslatorPool();

        readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        internal void Add(IntPtr L, ObjectTranslator translator)
        {
            translators[L] = translator;
        }

        /// <summary>The translator of the state, or of the main state of the coroutine L.</summary>
        public ObjectTranslator Find(IntPtr L)
        {
            ObjectTranslator translator;
            if (translators.TryGetValue(L, out translator))
                return translator;
            translators.TryGetValue(KLua.FromIntPtr(L).MainThread.Handle, out translator);
            return translator;
        }
    }
}
