/*
 * Shows the app's terms and conditions in a popup layer managed by Rg.Plugins.Popup. Construction
 * first builds the XAML-defined controls, then fills the terms label with a fixed HTML document,
 * so the text is in place before the page is pushed. Two event-handler methods use the label and
 * the shared popup stack: one closes the popup through PopupNavigation.Instance, and the other
 * opens an external address read from the same label's Text. The page keeps no state of its own
 * beyond the controls created by InitializeComponent.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Animations;

namespace SelteVex.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TerminosPage : PopupPage
    {
        /// <summary>
        /// Order matters here: InitializeComponent, generated from the companion XAML, creates
        /// LblTerminos and the other named controls. Calling ConfigurarPagina before it would
        /// dereference a null field and throw NullReferenceException. Because the HTML is assigned
        /// in the constructor, each new instance carries its full text as soon as it exists, and
        /// building another instance rebuilds the same string.
        /// </summary>
        public TerminosPage()
        {
            // Builds the control tree from the XAML and assigns the named elements to their
            // generated fields; no code in this class may touch those fields before this call.
            InitializeComponent();
            // Runs once per instance, and nothing else in this code-behind sets the terms text, so
            // showing the same instance again keeps the markup already assigned.
            ConfigurarPagina();
        }

        /// <summary>
        /// Fills the terms label with one constant block of HTML. No parameters, user data or
        /// lookups feed into it, so every instance renders the same document, and any change to the
        /// wording has to be made in this literal.
        /// </summary>
        void ConfigurarPagina()
        {
            // The verbatim string (@"...") keeps its line breaks and indentation and turns each
            // doubled quote into a single one, which gives the style and href attribute values
            // their quotes without escape sequences. Under normal HTML whitespace rules, runs of
            // spaces and line breaks inside text collapse when rendered, so the source indentation
            // does not show; visible spacing comes from the div blocks and the br elements between
            // them. Headings use strong, the title is centered by an inline style, and the closing
            // bullet items are p elements whose bullets are literal characters. One outer div
            // wraps everything.
            LblTerminos.Html = @"<div>
                                <div style=""text-align: center;""><strong>Términos y Condiciones de Uso MITEVIK APP</strong></div>
                                <br/>
                                <div>
                                    La aplicación MITEVIK APP, es una herramienta informática de propiedad de
                                    Hidroservicios Costeros Ltda. (MITEVIK) que pone a disponibilidad de sus usuarios y de la comunidad en general
                                    , para facilitar al acceso a todos los procedimientos y servicios que posee el portal web corporativo <a href=""www.mitevik.example""></a>
                                    , por lo que desde la comodidad de su dispositivo electrónico el usuario podrá acceder a temas relacionados con su facturación, 
                                    visualización y descarga de sus facturas, pago de facturas, mantenimientos red de acueducto en la zona, ubicación geográfica de los
                                    puntos de atención y pago, reporte de daños, noticias y novedades, verificación de la identidad de un técnico,
                                    consejos de ahorro de agua, registro de PQR entre otros servicios. 
                                </div>
                                <br/>
                                <div>
                                    El objetivo de la herramienta informática MITEVIK APP, es facilitar a los usuarios la manera
                                    de realizar sus gestiones sobre los servicios que ofrece MITEVIK de una manera más rápida 
                                    y sencilla empleando cualquier dispositivo electrónico que permita su instalación.
                                </div>
                                <br/>
                                <div>
                                    Al acceder a la herramienta MITEVIK APP, siempre deberá tener en cuenta estos términos y 
                                    condiciones, los cuales deben ser aceptados al realizar el registro, y que usted acepta conocer
                                    y respetar cada vez que haga uso de la herramienta:
                                </div>
                                <br/>
                                <div><strong>
                                    Términos y Condiciones de Uso:
                                </strong></div>
                                <br/>
                                <div><strong>
                                    Como condiciones principales, al registrarse en la MITEVIK APP el usuario adquiere los compromisos de:
                                </strong></div>
                                <br/>
                                <div><strong>
                                    - Suministrar información correcta y verdadera.
                                </strong></div>
                                <br/>
                                <div><strong>
                                    - Hacer uso responsable y consciente de los módulos y servicios.
                                </strong></div>
                                <br/>
                                <div><strong>
                                    Registro en MITEVIK APP
                                </strong></div>
                                <br/>

                                <div> 
                                    1. Diligenciar el formulario de registro de MITEVIK APP, en donde se le solicitaran
                                    información personal y datos de contacto. Esta identidad será almacenada en el
                                    dispositivo y no se requerirá en futuras ocasiones.
                                </div>
                                <br/>
                                <div> 
                                    2. El usuario deberá ingresar su nombre y apellido, tipo y número de documento de identificación.
                                </div>
                                <br/>
                                <div> 
                                    3. El número de póliza de servicio de MITEVIK se constituirá en la cuenta principal del 
                                    usuario y con el cual se visualizarán las facturas y se asociarán los servicios.
                                </div>
                                <br/>
                                <div>
                                    4. El usuario se compromete a registrar únicamente el número de póliza del cual sea
                                    titular y/o sea responsable directo; por ningún motivo deberá usar una póliza que no
                                    esté bajo su responsabilidad.
                                </div>
                                <br/>
                                <div> 
                                    5. El número de celular debe corresponder a un número valido y activo, ya que se usará 
                                    para validar la autenticidad del usuario.
                                </div>
                                <br/>
                                <div> 
                                    6. El correo electrónico debe corresponder con una cuenta valida y activa.
                                </div>
                                <br/>
                                <div> 
                                    7. El usuario esta obligado a la aceptación de estos <strong>términos y condiciones</strong> para poder continuar con el proceso de registro y usar la MITEVIK APP.
                                </div>
                                <br/>
                                <div><strong>
                                    Manejo de datos y confidencialidad.
                                </strong></div>
                                <br/>
                                <div> 
                                    1.	MITEVIK se reserva el derecho de guardar y utilizar como prueba de las operaciones
                                    y/o transacciones realizadas, los registros electrónicos que se generen una vez el
                                    usuario complete el registro en la MITEVIK APP.
                                </div>
                                <br/>
                                <div> 
                                    2.	Con el registro y aceptación de los términos y condiciones por parte del usuario en
                                    la MITEVIK APP, se entiende que acepta que todos los accesos y/o consultas realizadas desde
                                    su cuenta son válidas y se entenderá que han sido realizadas por él, produciendo plenos efectos jurídicos.
                                </div>
                                <br/>
                                <div> 
                                    3.	MITEVIK se reserva la facultad de efectuar, en cualquier momento y sin necesidad de previo aviso al usuario,
                                    modificaciones respecto a la información contenida en el MITEVIK APP. 
                                </div>
                                <br/>
                                <div> 
                                    4.	Tratamiento y protección de datos de carácter personal: Los datos de carácter personal
                                    del usuario que se encuentren en el MITEVIK APP y aquellos que el usuario ingrese con posterioridad,
                                    son tratados, controlados, protegidos y conservados por MITEVIK para los fines previstos en estos términos
                                    y condiciones de uso. 
                                </div>
                                <br/>
<div>
A continuación, la descripción de los servicios expuestos:
</div>
<br/>
<div>
<strong>Paga tu factura/ Mis facturas:</strong> En esta opción el usuario podrá visualizar todo lo referente
a las facturas asociadas a su póliza, representación gráfica, históricos, y a la pasarela de
pagos, con el fin de realizar el proceso de pago de los documentos de forma inmediata sin necesidad
de salir de la opción, adicional a ello podrá efectuar agrupación de documentos para que de este
modo pueda realizar el pago de más de una factura a la vez. 
</div>
<br/>
<div>
<strong>Paga tu factura/ Historial de pagos PSE: </strong>En esta opción el usuario podrá
visualizar el listado de pagos realizados desde el portal o la MITEVIK APP, de este modo 
tendrá la posibilidad de rastrear los movimientos efectuados sobre sus documentos.
</div>
<br/>
<div>
<strong>Tu información: </strong>En esta opción el usuario encontrará los datos con los cuales
realizo el registro, en ella podrá asociar pólizas adicionales a su cuenta con el fin de centralizar
su información; el usuario se compromete a registrar únicamente el número de póliza del cual sea titular
y/o sea responsable directo; por ningún motivo deberá usar una póliza que no esté bajo su responsabilidad;
este listado es informativo y cuenta con opciones, tales como Agregar o Eliminar una nueva Póliza a su cuenta,
adicional a ello la información correspondiente al Alias podrá ser editada para que el usuario tenga la
posibilidad de identificar a que pertenece cada uno de las pólizas asociadas a su cuenta.
</div>
<br/>
<div>
<strong>Mantenimientos red de acueducto: </strong>Esta opción mostrará al usuario los Mantenimientos red de acueducto que se
encuentran en su zona y los aledaños a su posición, mediante esta opción el usuario se mantendrá
informado acerca de aquellos procedimientos que está llevando a cabo la empresa en pro de mejorar el servicio.
</div>
<br/>
<div><strong>
Reporte de daños: </strong>Esta opción está habilitada para que el usuario reporte las
incidencias que se presenten en su vivienda, sector o algún punto específico en el cual se encuentre
ubicado. El usuario deberá hacer clic sobre el tipo de afectación que desea reportar, es decir
si lo que está afectado es una vivienda o por el contrario un sector, podrá realizar el reporte 
a su vez por póliza o dirección, en esta última se desplegara un listado de direcciones cercanas
al punto donde se encuentra el usuario en la actualidad, finalmente se desplegara un formulario
en el cual el usuario depositará la información referente al daño que desee reportar.
</div>
<br/>
<div><strong>
Reporte de daños/ Mis reportes: </strong>En esta opción el usuario tendrá acceso a visualizar
los reportes de daños asociados a su póliza y/o realizados por el usuario además del estado en 
el que se encuentran cada uno de estos reportes.
</div>
<br/>
<div><strong>
Noticias y novedades: </strong>Esta sección permitirá al usuario mantenerse al día 
sobre las novedades que ofrece la compañía que son de interés del público, en ella se publicaran
noticias sobre actualizaciones, mantenimientos y jornadas en las que se involucraran a los usuarios.
</div>
<br/>
<div><strong>
Verificación de técnico: </strong>Esta opción permitirá al usuario constatar la información
correspondiente al técnico que se encuentra visitando el inmueble. El usuario debe ingresar el código
de empleado del técnico y la herramienta responderá con información correspondiente al mismo, con el 
fin de dar tranquilidad y seguridad a los usuarios a la hora de recibir la visita de los técnicos a 
cargo de gestiones a las viviendas. 
</div>
<br/>
<div><strong>
Ahorro de Agua: </strong>Esta opción esta enriquecidas con temas referentes al ahorro de
agua al momento de hacer uso de esta, consejos que servirán de ayuda para el ahorro diario y el buen
uso de los recursos, que a su vez permitirán ahorrar costos y contribuir al medio ambiente.
</div>
<br/>
<div><strong>
Puntos de pago y atención: </strong>Esta opción es de carácter informativo, mediante 
su uso el usuario podrá obtener información correspondiente a los puntos de pagos y atención 
con los que cuenta MITEVIK, adicional a ello esta opción permitirá al usuario buscar por área 
sin importar la ubicación, además lo orientará en el cómo llegar hasta el punto de que se escoja en el mapa.
</div>
<br/>
<div><strong>
Otros servicios: </strong>Mas adelante serán adicionados nuevos servicios al MITEVIK APP tales como gestión de PQR,
reporte de fraudes, entre otras:
</div>
<br/>
<p> •	Notificaciones automáticas.</p>
<p> •   Actualizaciones sobre el estado de tu servicio.</p>
<p> •	Informar la lectura de tu consumo.</p>
<p> •	Fomentar el buen uso del servicio.</p>
<p> •	Informar de concursos y actividades de la empresa.</p>
<br/>
<div>
En consecuencia, el usuario autoriza a Hidroservicios Costeros Ltda. (Calle Ejemplo N.º 1-23 Sector Central 
Edificio Principal 2º Piso PBX:5550100 Ciudad Ejemplo) para recolectar, almacenar, conservar, usar, suprimir, 
actualizar, compartir y circular a terceros, sus datos personales de orden demográfico, económico, de servicios,
comercial y de localización. El titular de los datos tiene derecho de conocer, actualizar, rectificar, suprimir los
datos, y revocar la autorización salvo las excepciones legales.
</div>
<br/>
<div>
Al aceptar los presentes términos y condiciones de uso de la herramienta MITEVIK APP, el usuario está aceptando
que sus datos sean recogidos y tratados por Hidroservicios Costeros Ltda. conforme a lo antes expuesto. 
En caso de que no acepte, deberá abstenerse de hacer uso de la herramienta MITEVIK APP.
</div>
</div>";
        }

        /// <summary>
        /// Closes the popup by popping the top page off the popup stack that the app shares through
        /// PopupNavigation.Instance. If another popup has been pushed above this one, that other
        /// popup is the one removed. Being async void, the usual event-handler shape, means an
        /// exception from PopAsync is not returned to any caller; it is raised on the UI thread's
        /// synchronization context.
        /// </summary>
        public async void BtnCerrar_Clicked(object sender, EventArgs e)
        {
            // Nothing follows the await, so awaiting only decides when the handler finishes and
            // where a failure from the pop surfaces.
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Asks the platform to open an address with its default handler. The address is read from
        /// LblTerminos.Text at the moment the handler runs, not from a fixed string.
        /// </summary>
        public void LblPoliticaSeg_Tapped(object sender, EventArgs e)
        {
            // new Uri throws ArgumentNullException when Text is null and UriFormatException when
            // it is not a valid absolute URI. Neither exception is caught here, so in those cases
            // Device.OpenUri is never reached.
            Device.OpenUri(new Uri(LblTerminos.Text));
        }
    }
}
