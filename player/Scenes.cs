// The app's two scenes, built and wired as the scene files would: one object per name in the scene or in its own video or AR module, scripts under the module that activates them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene by creating named GameObjects on demand and then filling scripts' empty public
/// fields by reflection, so a field called X points at the object or component called X. Obj keeps
/// one object per name, ignoring case, or one per module and name when a video or AR module is the
/// scope. It places each object under the parent the parents table names, else under the scope or
/// the default parent. MainMenu and Showrooms both set Engine.building, add the scripts, call
/// Finish to wire fields and add extra components, hide the objects that start inactive, then call
/// EndBuild so Awake runs on what stays active. Objects appear the first time anything names them,
/// so the order of calls decides what exists when Wire searches for components.
/// </summary>
public class Scenes
{
    /// <summary>
    /// Indexed by showroom number minus one, e.g. showroom3 gets 13 as its skyboxNumber.
    /// </summary>
    public static readonly int[] PhotoCounts = { 12, 11, 13, 11, 12 };

    /// <summary>
    /// Keys are the name alone, or "module/name" for objects made inside a module scope. Case is
    /// ignored, so "panelinfo" and "panelInfo" are one object.
    /// </summary>
    readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Null while scene 0 builds, so everything there sits at the root. Showrooms sets it to
    /// moduloGlobal after making its top-level objects.
    /// </summary>
    GameObject defaultParent;

    // Where an object sits inside a canvas, screen or panel; every other object sits under the module of the script that names it.
    static readonly Dictionary<string, string> parents = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Field names that differ from the object they must point at; Value swaps in the object name
    /// first. Unlike the other tables, this one matches case exactly.
    /// </summary>
    static readonly Dictionary<string, string> aliases = new Dictionary<string, string>
    {
        ["scrMediaAudio"] = "sphereAudio", ["Panel"] = "infoPanelV", ["Panel2"] = "panelInfoTop", ["PanelH"] = "infoPanelH", ["PanelH2"] = "panelInfoHTop",
        ["CanvasVertical"] = "CanvasV", ["CanvasHorizontal"] = "CanvasH", ["Warning"] = "warningVideo", ["panelWarning"] = "PanelwarningVideo",
    };
    static readonly Dictionary<string, Type> extras = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
    {
        ["Fondo"] = typeof(Image), ["UrlPromotionTexto"] = typeof(Text), ["textoCargando"] = typeof(Text),
        ["textoFinalizar"] = typeof(Text), ["PanelPromociones"] = typeof(ScrollRect), ["plano"] = typeof(Renderer),
        ["sphere"] = typeof(Renderer), ["sphereAudio"] = typeof(Renderer),
    };

    static Scenes()
    {
        // A child named in two Put calls keeps the later parent.
        void Put(string parent, string children) { foreach (var c in children.Split(' ')) parents[c] = parent; }
        Put("MainCanvas", "BarraSuperior Atras PanelConfirmacion PanelGif PanelGifVideo Fundido FundidoSuave PanelEvitarClicksRapidos hightQuality panelDescargando "
            + string.Join(" ", Enumerable.Range(0, 7).Select(i => "pantallas" + i)));
        Put("canvasVertical", "Gif1 WarningV FlechaIzquierda FlechaDerecha");
        Put("canvasHorizontal", "Gif2 WarningH FlechaIzquierda2 FlechaDerecha2");
        Put("canvasCardBoard", "Gif3 WarningC");
        Put("CanvasV", "panelMainV panelLlavesV panelSharePhotoV panelRecordVideoV panelShareVideoV flashOnV flashOffV infoPanelV panelInfoTop");
        Put("CanvasH", "panelMainH panelLlavesH panelSharePhotoH panelRecordVideoH panelShareVideoH flashOnH flashOffH infoPanelH panelInfoHTop");
        Put("pantallas0", string.Join(" ", Enum.GetNames(typeof(MainController.showRoom))) + " ScrollPromocion");
        Put("pantallas1", "UrlPromotionTexto Foto Video Video2 Video360 IconoAR IconoPDF IconoPDFGrande IconoPDFArqus IconoInfo Web ILOBEAticos Descargar Borrar Fondo urlLobe "
            + string.Join(" ", Enumerable.Range(0, 12).Select(i => "Logos" + i)));
        Put("panelDescargando", "textoCargando textoMB textoFinalizar Cancelar");
        Put("panelRecordVideoV", "textoRecordV");
        Put("panelRecordVideoH", "textoRecordH");
        Put("panelInfo", "horario_GO");
    }

    Scenes(GameObject defaultParent) { this.defaultParent = defaultParent; }

    // The object of that name in the scene, or in the video or AR module given as scope, which holds its own.
    GameObject Obj(string name, GameObject scope = null)
    {
        // A scope equal to the default parent counts as no scope, so moduloGlobal objects keep
        // plain names as keys.
        if (scope == defaultParent) scope = null;
        string key = scope == null ? name : scope.name + "/" + name;
        if (objects.TryGetValue(key, out var g)) return g;
        var parent = scope ?? defaultParent;
        // The table's parent is made with the same scope, so each module gets its own canvas
        // chain. For example, Obj("textoRecordV", moduloAR) makes moduloAR/panelRecordVideoV and
        // then moduloAR/CanvasV, which has no table entry and so sits directly under moduloAR.
        // With no default parent, as in scene 0, the table is not used.
        if (defaultParent != null && parents.TryGetValue(name, out var p)) parent = Obj(p, scope);
        return objects[key] = new GameObject(name, parent);
    }

    /// <summary>
    /// An existing object of that name is reused, so two Adds on "Controller" put both scripts on
    /// one object.
    /// </summary>
    T Add<T>(string name, GameObject scope = null) where T : Component, new() => Obj(name, scope).AddComponent<T>();

    /// <summary>
    /// Hidden while Engine.building is set, these objects' scripts skip EndBuild's Awake and wake
    /// only when something later activates them.
    /// </summary>
    void Inactive(string names, GameObject scope = null) { foreach (var n in names.Split(' ')) Obj(n, scope).SetActive(false); }

    static GameObject ModuleOf(GameObject g)
    {
        // The object itself counts, and moduloGlobal matches too, because the prefix test ignores
        // case.
        for (; g != null; g = g.parent) if (g.name.StartsWith("modulo", StringComparison.OrdinalIgnoreCase)) return g;
        return null;
    }

    // Fills every public field left empty, as the scene file would.
    void Wire()
    {
        // Both lists are snapshots because Value creates objects and components during the pass.
        // Objects made during the pass are not wired themselves.
        foreach (var script in GameObject.All.ToList().SelectMany(g => g.Components.OfType<MonoBehaviour>().ToList()))
        {
            var module = ModuleOf(script.gameObject) ?? defaultParent;
            foreach (var f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                // Value-type fields box to non-null and are always skipped, so only reference
                // fields still null get filled; set ints and bools keep what the builder gave
                // them.
                if (f.GetValue(script) != null || f.Name == "showRoomActivo" || f.Name == "m_Texture") continue;
                object value = Value(f.FieldType, f.Name, module, script);
                if (value != null) f.SetValue(script, value);
            }
        }
    }

    object Value(Type type, string name, GameObject module, MonoBehaviour script)
    {
        if (aliases.TryGetValue(name, out var alias)) name = alias;
        // For example, a field named Panel in a moduloAR script becomes moduloAR/infoPanelV,
        // placed under that module's CanvasV.
        if (type == typeof(GameObject)) return Obj(name, module);
        if (type == typeof(Material)) return new Material(name);
        if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(4, 4, TextureFormat.RGB24, false) { name = name };
        // Every int[] field gets this same array instance, not a copy.
        if (type == typeof(int[])) return PhotoCounts;
        // The info panel holds its own twelve logos, apart from the promotion page's.
        if (script is ControllerInfo && name == "Logos") return Enumerable.Range(0, 12).Select(i => new GameObject("Logos" + i, Obj("panelInfo"))).ToArray();
        if (type.IsArray)
        {
            var element = type.GetElementType();
            var found = GameObject.All.SelectMany(g => g.Components).Where(element.IsInstanceOfType).ToArray();
            // Existing components of the element type are used in scene order when there are any.
            // GameObject is not a Component, so GameObject arrays always use the fixed counts:
            // showRooms gives showroom1 to showroom5, pantallas 7, Logos 12, texturas 8, anything
            // else 2. Each element is named from the field plus its index, e.g. Logos0 to Logos11.
            int count = name == "showRooms" ? 5 : found.Length > 0 ? found.Length : name == "pantallas" ? 7 : name == "Logos" ? 12 : name == "texturas" ? 8 : 2;
            var array = Array.CreateInstance(element, count);
            for (int i = 0; i < count; i++)
                array.SetValue(found.Length > 0 ? found[i] : Value(element, name == "showRooms" ? "showroom" + (i + 1) : name + i, module, script), i);
            return array;
        }
        if (typeof(MonoBehaviour).IsAssignableFrom(type))
        {
            var all = GameObject.All.SelectMany(g => g.Components).Where(type.IsInstanceOfType).ToList();
            // A script field prefers a script on the object of the field's name, then one in the
            // asking script's module, then any match. A new one is added only when none exists and
            // the type comes from another assembly than MainController's. The game's own scripts
            // are therefore only found, never created here.
            return all.FirstOrDefault(c => c.gameObject.name.Equals(name, StringComparison.OrdinalIgnoreCase))
                ?? all.FirstOrDefault(c => ModuleOf(c.gameObject) == ModuleOf(script.gameObject))
                ?? all.FirstOrDefault() ?? (type.Assembly == typeof(MainController).Assembly ? null : Obj(name, module).AddComponent(type));
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            var g = Obj(name, module);
            // Other components are taken from the object of the field's name or added to it, so a
            // Text field named textoMB gives the object textoMB a Text.
            return g.Components.FirstOrDefault(type.IsInstanceOfType) ?? g.AddComponent(type);
        }
        return null;
    }

    void Finish()
    {
        // Wire runs first, so objects it creates are also checked for their extra components.
        Wire();
        foreach (var g in objects.Values)
            if (extras.TryGetValue(g.name, out var type) && g.Components.All(c => !type.IsInstanceOfType(c))) g.AddComponent(type);
    }

    // Scene 0: the main menu and its video module.
    public static void MainMenu()
    {
        Engine.building = true;
        var s = new Scenes(null);
        s.Add<controllerMainMenu>("Controller");
        s.Add<loadScene>("Controller");
        var module = s.Obj("ModuloVideoDigital");
        s.Add<controllerDigital>("ModuloVideoDigital");
        s.Add<videoDigitalController>("ModuloVideoDigital").loadScene = true;
        s.Add<YoutubeVideo>("ModuloVideoDigital");
        s.Add<MediaPlayerCtrl>("plano", module);
        s.Finish();
        s.Inactive("canvasConexion Gif Play", module);
        Engine.EndBuild();
    }

    // Scene 1: the promotions, with the global, digital video, 360° video and AR modules.
    public static void Showrooms()
    {
        Engine.building = true;
        var s = new Scenes(null);
        // These are made before defaultParent is set, so they sit at the root. Afterwards, any new
        // name without a table entry lands under moduloGlobal.
        foreach (var m in "moduloGlobal moduloDigital moduloVR moduloAR MainController funcion clearPreviousShowrooms".Split(' ')) s.Obj(m);
        s.defaultParent = s.Obj("moduloGlobal");
        s.Add<MainController>("MainController");
        s.Add<funcion>("funcion");
        s.Add<clearPreviousShowrooms>("clearPreviousShowrooms");
        s.Add<InterfaceController>("InterfaceController");
        s.Add<interfaceController>("InterfaceController");
        foreach (var t in new[] { typeof(Photo), typeof(ScrollPromociones), typeof(ScrollActive), typeof(ControllerInfo), typeof(DownloadTargets),
            typeof(controllerLetraBotonesShowRoom), typeof(hideObject), typeof(hideCube), typeof(desconectarWarning), typeof(desconectarWarningVideo),
            typeof(controllerMenuShowRooms), typeof(controllerAmbientes) })
            s.Obj(t.Name).AddComponent(t);
        s.Add<movGif>("movGif").gameObject.AddComponent<Renderer>();
        for (int i = 1; i <= 2; i++) s.Add<changeMaterials>("changeMaterials" + i).gameObject.AddComponent<Renderer>();
        foreach (var button in Enum.GetNames(typeof(MainController.showRoom))) s.Obj(button);
        for (int n = 1; n <= 5; n++)
        {
            // For example, showroom3 gets numShowRoom 3, skyboxNumber 13 and AssetName
            // "showroom3_".
            var room = s.Add<controllerShowRoom>("showroom" + n);
            room.numShowRoom = n;
            room.skyboxNumber = PhotoCounts[n - 1];
            room.AssetName = "showroom" + n + "_";
        }
        var digital = s.Obj("moduloDigital");
        // Scoped objects get keys such as moduloDigital/Gif, kept apart from moduloVR/Gif and from
        // the moduloGlobal object of the same name.
        foreach (var t in new[] { typeof(controllerDigital), typeof(videoDigitalController), typeof(YoutubeVideo), typeof(destactivateCanvas) })
            s.Obj(t.Name, digital).AddComponent(t);
        s.Add<MediaPlayerCtrl>("plano", digital);
        var vr = s.Obj("moduloVR");
        foreach (var t in new[] { typeof(controllerVR), typeof(videoController), typeof(destactivateCanvas1), typeof(destactivateCanvas2) })
            s.Obj(t.Name, vr).AddComponent(t);
        s.Add<YoutubeVideo>("youtube360", vr);
        s.Add<MediaPlayerCtrl>("sphere", vr);
        s.Add<MediaPlayerCtrl>("sphereAudio", vr);
        var ar = s.Obj("moduloAR");
        foreach (var t in new[] { typeof(ControllerInterfaceAR), typeof(CapturePhoto), typeof(SharePhoto), typeof(ShareVideo), typeof(autoFocus),
            typeof(activateObjetoInterfaz), typeof(Vuforia.BackgroundPlaneBehaviour), typeof(Vuforia.CloudRecoBehaviour), typeof(Vuforia.CylinderTargetBehaviour) })
            s.Obj(t.Name, ar).AddComponent(t);
        s.Add<Camera>("ARCamera", ar);
        // RecordVideo sits beside the Camera, which is what makes the engine send it OnRenderImage
        // each frame.
        s.Add<RecordVideo>("ARCamera", ar);
        s.Finish();
        // These names carry no scope, so they resolve to root or moduloGlobal objects. Hiding the
        // three modules keeps all their scripts from waking at EndBuild.
        s.Inactive("moduloDigital moduloVR moduloAR showroom1 showroom2 showroom3 showroom4 showroom5 WarningV WarningH WarningC "
            + "camaraTochaObjeto PlanoRojoCardboard panelDescargando textoFinalizar panelConfirmacionShowRoom Borrar iconoOtro1 iconoOtro2 iconoOtro3");
        s.Inactive("canvasConexion Gif Play", digital);
        s.Inactive("canvasConexion Gif Play camaraVideo canvasVideoPanelCardboard canvasCardboard", vr);
        s.Inactive("infoPanelV panelInfoTop infoPanelH panelInfoHTop panelSharePhotoV panelRecordVideoV panelShareVideoV "
            + "panelSharePhotoH panelRecordVideoH panelShareVideoH", ar);
        Engine.EndBuild();
    }
}
