/*
 * Defines one database row of free-form extra values for a single asset, stored in the table
 * tm_asset_extra_property. The row has its own Guid key from Entity<Guid>, the owning asset's id
 * in AssetId, and 500 text columns named C1 to C500. Each column has a private setter and nothing
 * in this class assigns one, so a new instance starts with all 500 set to null. Values reach those
 * columns only through the ORM when it loads a row, or through code in this class. The other
 * entities in this folder name a column by its string FieldName. Nothing here checks that such a
 * name matches one of these columns.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Volo.Abp.Domain.Entities;

namespace Jalrinix.AssetManagement.Assets
{
    /// <summary>
    /// 自定义字段
    /// </summary>
    [Table("tm_asset_extra_property")]
    public class AssetExtraProperty : Entity<Guid>
    {
        /// <summary>
        /// Parameterless constructor for the ORM, which creates the object first and then fills the
        /// key, AssetId and columns from the stored row.
        /// </summary>
        public AssetExtraProperty()
        {

        }

        /// <summary>
        /// Creates a row for one asset with a key chosen by the caller. base(id) stores that key in
        /// Entity&lt;Guid&gt;.Id, and the C1 to C500 columns stay null until set inside this class
        /// or loaded from the database.
        /// </summary>
        public AssetExtraProperty(Guid id, Guid assetId)
            : base(id)
        {
            // AssetId has a public setter, unlike the C columns, so the asset link can be changed
            // later from outside the class.
            AssetId = assetId;
        }

        /// <summary>
        /// 设备Id
        /// </summary>
        public virtual Guid AssetId { get; set; }

        #region 500个字段
        /// <summary>
        /// Every column is a nullable string with a private setter. Outside code can read values
        /// but cannot write them directly. The ORM can still set them when it loads a row. Being
        /// virtual, each property can be overridden by an ORM-generated proxy type.
        /// </summary>
        public virtual string C1 { get; private set; }
        public virtual string C2 { get; private set; }
        public virtual string C3 { get; private set; }
        public virtual string C4 { get; private set; }
        public virtual string C5 { get; private set; }
        public virtual string C6 { get; private set; }
        public virtual string C7 { get; private set; }
        public virtual string C8 { get; private set; }
        public virtual string C9 { get; private set; }
        public virtual string C10 { get; private set; }
        public virtual string C11 { get; private set; }
        public virtual string C12 { get; private set; }
        public virtual string C13 { get; private set; }
        public virtual string C14 { get; private set; }
        public virtual string C15 { get; private set; }
        public virtual string C16 { get; private set; }
        public virtual string C17 { get; private set; }
        public virtual string C18 { get; private set; }
        public virtual string C19 { get; private set; }
        public virtual string C20 { get; private set; }
        public virtual string C21 { get; private set; }
        public virtual string C22 { get; private set; }
        public virtual string C23 { get; private set; }
        public virtual string C24 { get; private set; }
        public virtual string C25 { get; private set; }
        public virtual string C26 { get; private set; }
        public virtual string C27 { get; private set; }
        public virtual string C28 { get; private set; }
        public virtual string C29 { get; private set; }
        public virtual string C30 { get; private set; }
        public virtual string C31 { get; private set; }
        public virtual string C32 { get; private set; }
        public virtual string C33 { get; private set; }
        public virtual string C34 { get; private set; }
        public virtual string C35 { get; private set; }
        public virtual string C36 { get; private set; }
        public virtual string C37 { get; private set; }
        public virtual string C38 { get; private set; }
        public virtual string C39 { get; private set; }
        public virtual string C40 { get; private set; }
        public virtual string C41 { get; private set; }
        public virtual string C42 { get; private set; }
        public virtual string C43 { get; private set; }
        public virtual string C44 { get; private set; }
        public virtual string C45 { get; private set; }
        public virtual string C46 { get; private set; }
        public virtual string C47 { get; private set; }
        public virtual string C48 { get; private set; }
        public virtual string C49 { get; private set; }
        public virtual string C50 { get; private set; }
        public virtual string C51 { get; private set; }
        public virtual string C52 { get; private set; }
        public virtual string C53 { get; private set; }
        public virtual string C54 { get; private set; }
        public virtual string C55 { get; private set; }
        public virtual string C56 { get; private set; }
        public virtual string C57 { get; private set; }
        public virtual string C58 { get; private set; }
        public virtual string C59 { get; private set; }
        public virtual string C60 { get; private set; }
        public virtual string C61 { get; private set; }
        public virtual string C62 { get; private set; }
        public virtual string C63 { get; private set; }
        public virtual string C64 { get; private set; }
        public virtual string C65 { get; private set; }
        public virtual string C66 { get; private set; }
        public virtual string C67 { get; private set; }
        public virtual string C68 { get; private set; }
        public virtual string C69 { get; private set; }
        public virtual string C70 { get; private set; }
        public virtual string C71 { get; private set; }
        public virtual string C72 { get; private set; }
        public virtual string C73 { get; private set; }
        public virtual string C74 { get; private set; }
        public virtual string C75 { get; private set; }
        public virtual string C76 { get; private set; }
        public virtual string C77 { get; private set; }
        public virtual string C78 { get; private set; }
        public virtual string C79 { get; private set; }
        public virtual string C80 { get; private set; }
        public virtual string C81 { get; private set; }
        public virtual string C82 { get; private set; }
        public virtual string C83 { get; private set; }
        public virtual string C84 { get; private set; }
        public virtual string C85 { get; private set; }
        public virtual string C86 { get; private set; }
        public virtual string C87 { get; private set; }
        public virtual string C88 { get; private set; }
        public virtual string C89 { get; private set; }
        public virtual string C90 { get; private set; }
        public virtual string C91 { get; private set; }
        public virtual string C92 { get; private set; }
        public virtual string C93 { get; private set; }
        public virtual string C94 { get; private set; }
        public virtual string C95 { get; private set; }
        public virtual string C96 { get; private set; }
        public virtual string C97 { get; private set; }
        public virtual string C98 { get; private set; }
        public virtual string C99 { get; private set; }
        public virtual string C100 { get; private set; }
        public virtual string C101 { get; private set; }
        public virtual string C102 { get; private set; }
        public virtual string C103 { get; private set; }
        public virtual string C104 { get; private set; }
        public virtual string C105 { get; private set; }
        public virtual string C106 { get; private set; }
        public virtual string C107 { get; private set; }
        public virtual string C108 { get; private set; }
        public virtual string C109 { get; private set; }
        public virtual string C110 { get; private set; }
        public virtual string C111 { get; private set; }
        public virtual string C112 { get; private set; }
        public virtual string C113 { get; private set; }
        public virtual string C114 { get; private set; }
        public virtual string C115 { get; private set; }
        public virtual string C116 { get; private set; }
        public virtual string C117 { get; private set; }
        public virtual string C118 { get; private set; }
        public virtual string C119 { get; private set; }
        public virtual string C120 { get; private set; }
        public virtual string C121 { get; private set; }
        public virtual string C122 { get; private set; }
        public virtual string C123 { get; private set; }
        public virtual string C124 { get; private set; }
        public virtual string C125 { get; private set; }
        public virtual string C126 { get; private set; }
        public virtual string C127 { get; private set; }
        public virtual string C128 { get; private set; }
        public virtual string C129 { get; private set; }
        public virtual string C130 { get; private set; }
        public virtual string C131 { get; private set; }
        public virtual string C132 { get; private set; }
        public virtual string C133 { get; private set; }
        public virtual string C134 { get; private set; }
        public virtual string C135 { get; private set; }
        public virtual string C136 { get; private set; }
        public virtual string C137 { get; private set; }
        public virtual string C138 { get; private set; }
        public virtual string C139 { get; private set; }
        public virtual string C140 { get; private set; }
        public virtual string C141 { get; private set; }
        public virtual string C142 { get; private set; }
        public virtual string C143 { get; private set; }
        public virtual string C144 { get; private set; }
        public virtual string C145 { get; private set; }
        public virtual string C146 { get; private set; }
        public virtual string C147 { get; private set; }
        public virtual string C148 { get; private set; }
        public virtual string C149 { get; private set; }
        public virtual string C150 { get; private set; }
        public virtual string C151 { get; private set; }
        public virtual string C152 { get; private set; }
        public virtual string C153 { get; private set; }
        public virtual string C154 { get; private set; }
        public virtual string C155 { get; private set; }
        public virtual string C156 { get; private set; }
        public virtual string C157 { get; private set; }
        public virtual string C158 { get; private set; }
        public virtual string C159 { get; private set; }
        public virtual string C160 { get; private set; }
        public virtual string C161 { get; private set; }
        public virtual string C162 { get; private set; }
        public virtual string C163 { get; private set; }
        public virtual string C164 { get; private set; }
        public virtual string C165 { get; private set; }
        public virtual string C166 { get; private set; }
        public virtual string C167 { get; private set; }
        public virtual string C168 { get; private set; }
        public virtual string C169 { get; private set; }
        public virtual string C170 { get; private set; }
        public virtual string C171 { get; private set; }
        public virtual string C172 { get; private set; }
        public virtual string C173 { get; private set; }
        public virtual string C174 { get; private set; }
        public virtual string C175 { get; private set; }
        public virtual string C176 { get; private set; }
        public virtual string C177 { get; private set; }
        public virtual string C178 { get; private set; }
        public virtual string C179 { get; private set; }
        public virtual string C180 { get; private set; }
        public virtual string C181 { get; private set; }
        public virtual string C182 { get; private set; }
        public virtual string C183 { get; private set; }
        public virtual string C184 { get; private set; }
        public virtual string C185 { get; private set; }
        public virtual string C186 { get; private set; }
        public virtual string C187 { get; private set; }
        public virtual string C188 { get; private set; }
        public virtual string C189 { get; private set; }
        public virtual string C190 { get; private set; }
        public virtual string C191 { get; private set; }
        public virtual string C192 { get; private set; }
        public virtual string C193 { get; private set; }
        public virtual string C194 { get; private set; }
        public virtual string C195 { get; private set; }
        public virtual string C196 { get; private set; }
        public virtual string C197 { get; private set; }
        public virtual string C198 { get; private set; }
        public virtual string C199 { get; private set; }
        public virtual string C200 { get; private set; }
        public virtual string C201 { get; private set; }
        public virtual string C202 { get; private set; }
        public virtual string C203 { get; private set; }
        public virtual string C204 { get; private set; }
        public virtual string C205 { get; private set; }
        public virtual string C206 { get; private set; }
        public virtual string C207 { get; private set; }
        public virtual string C208 { get; private set; }
        public virtual string C209 { get; private set; }
        public virtual string C210 { get; private set; }
        public virtual string C211 { get; private set; }
        public virtual string C212 { get; private set; }
        public virtual string C213 { get; private set; }
        public virtual string C214 { get; private set; }
        public virtual string C215 { get; private set; }
        public virtual string C216 { get; private set; }
        public virtual string C217 { get; private set; }
        public virtual string C218 { get; private set; }
        public virtual string C219 { get; private set; }
        public virtual string C220 { get; private set; }
        public virtual string C221 { get; private set; }
        public virtual string C222 { get; private set; }
        public virtual string C223 { get; private set; }
        public virtual string C224 { get; private set; }
        public virtual string C225 { get; private set; }
        public virtual string C226 { get; private set; }
        public virtual string C227 { get; private set; }
        public virtual string C228 { get; private set; }
        public virtual string C229 { get; private set; }
        public virtual string C230 { get; private set; }
        public virtual string C231 { get; private set; }
        public virtual string C232 { get; private set; }
        public virtual string C233 { get; private set; }
        public virtual string C234 { get; private set; }
        public virtual string C235 { get; private set; }
        public virtual string C236 { get; private set; }
        public virtual string C237 { get; private set; }
        public virtual string C238 { get; private set; }
        public virtual string C239 { get; private set; }
        public virtual string C240 { get; private set; }
        public virtual string C241 { get; private set; }
        public virtual string C242 { get; private set; }
        public virtual string C243 { get; private set; }
        public virtual string C244 { get; private set; }
        public virtual string C245 { get; private set; }
        public virtual string C246 { get; private set; }
        public virtual string C247 { get; private set; }
        public virtual string C248 { get; private set; }
        public virtual string C249 { get; private set; }
        /// <summary>
        /// Every column in this block has the same type, string. A number or date kept here is
        /// stored as text, and any parsing or formatting happens outside this class.
        /// </summary>
        public virtual string C250 { get; private set; }
        public virtual string C251 { get; private set; }
        public virtual string C252 { get; private set; }
        public virtual string C253 { get; private set; }
        public virtual string C254 { get; private set; }
        public virtual string C255 { get; private set; }
        public virtual string C256 { get; private set; }
        public virtual string C257 { get; private set; }
        public virtual string C258 { get; private set; }
        public virtual string C259 { get; private set; }
        public virtual string C260 { get; private set; }
        public virtual string C261 { get; private set; }
        public virtual string C262 { get; private set; }
        public virtual string C263 { get; private set; }
        public virtual string C264 { get; private set; }
        public virtual string C265 { get; private set; }
        public virtual string C266 { get; private set; }
        public virtual string C267 { get; private set; }
        public virtual string C268 { get; private set; }
        public virtual string C269 { get; private set; }
        public virtual string C270 { get; private set; }
        public virtual string C271 { get; private set; }
        public virtual string C272 { get; private set; }
        public virtual string C273 { get; private set; }
        public virtual string C274 { get; private set; }
        public virtual string C275 { get; private set; }
        public virtual string C276 { get; private set; }
        public virtual string C277 { get; private set; }
        public virtual string C278 { get; private set; }
        public virtual string C279 { get; private set; }
        public virtual string C280 { get; private set; }
        public virtual string C281 { get; private set; }
        public virtual string C282 { get; private set; }
        public virtual string C283 { get; private set; }
        public virtual string C284 { get; private set; }
        public virtual string C285 { get; private set; }
        public virtual string C286 { get; private set; }
        public virtual string C287 { get; private set; }
        public virtual string C288 { get; private set; }
        public virtual string C289 { get; private set; }
        public virtual string C290 { get; private set; }
        public virtual string C291 { get; private set; }
        public virtual string C292 { get; private set; }
        public virtual string C293 { get; private set; }
        public virtual string C294 { get; private set; }
        public virtual string C295 { get; private set; }
        public virtual string C296 { get; private set; }
        public virtual string C297 { get; private set; }
        public virtual string C298 { get; private set; }
        public virtual string C299 { get; private set; }
        public virtual string C300 { get; private set; }
        public virtual string C301 { get; private set; }
        public virtual string C302 { get; private set; }
        public virtual string C303 { get; private set; }
        public virtual string C304 { get; private set; }
        public virtual string C305 { get; private set; }
        public virtual string C306 { get; private set; }
        public virtual string C307 { get; private set; }
        public virtual string C308 { get; private set; }
        public virtual string C309 { get; private set; }
        public virtual string C310 { get; private set; }
        public virtual string C311 { get; private set; }
        public virtual string C312 { get; private set; }
        public virtual string C313 { get; private set; }
        public virtual string C314 { get; private set; }
        public virtual string C315 { get; private set; }
        public virtual string C316 { get; private set; }
        public virtual string C317 { get; private set; }
        public virtual string C318 { get; private set; }
        public virtual string C319 { get; private set; }
        public virtual string C320 { get; private set; }
        public virtual string C321 { get; private set; }
        public virtual string C322 { get; private set; }
        public virtual string C323 { get; private set; }
        public virtual string C324 { get; private set; }
        public virtual string C325 { get; private set; }
        public virtual string C326 { get; private set; }
        public virtual string C327 { get; private set; }
        public virtual string C328 { get; private set; }
        public virtual string C329 { get; private set; }
        public virtual string C330 { get; private set; }
        public virtual string C331 { get; private set; }
        public virtual string C332 { get; private set; }
        public virtual string C333 { get; private set; }
        public virtual string C334 { get; private set; }
        public virtual string C335 { get; private set; }
        public virtual string C336 { get; private set; }
        public virtual string C337 { get; private set; }
        public virtual string C338 { get; private set; }
        public virtual string C339 { get; private set; }
        public virtual string C340 { get; private set; }
        public virtual string C341 { get; private set; }
        public virtual string C342 { get; private set; }
        public virtual string C343 { get; private set; }
        public virtual string C344 { get; private set; }
        public virtual string C345 { get; private set; }
        public virtual string C346 { get; private set; }
        public virtual string C347 { get; private set; }
        public virtual string C348 { get; private set; }
        public virtual string C349 { get; private set; }
        public virtual string C350 { get; private set; }
        public virtual string C351 { get; private set; }
        public virtual string C352 { get; private set; }
        public virtual string C353 { get; private set; }
        public virtual string C354 { get; private set; }
        public virtual string C355 { get; private set; }
        public virtual string C356 { get; private set; }
        public virtual string C357 { get; private set; }
        public virtual string C358 { get; private set; }
        public virtual string C359 { get; private set; }
        public virtual string C360 { get; private set; }
        public virtual string C361 { get; private set; }
        public virtual string C362 { get; private set; }
        public virtual string C363 { get; private set; }
        public virtual string C364 { get; private set; }
        public virtual string C365 { get; private set; }
        public virtual string C366 { get; private set; }
        public virtual string C367 { get; private set; }
        public virtual string C368 { get; private set; }
        public virtual string C369 { get; private set; }
        public virtual string C370 { get; private set; }
        public virtual string C371 { get; private set; }
        public virtual string C372 { get; private set; }
        public virtual string C373 { get; private set; }
        public virtual string C374 { get; private set; }
        public virtual string C375 { get; private set; }
        public virtual string C376 { get; private set; }
        public virtual string C377 { get; private set; }
        public virtual string C378 { get; private set; }
        public virtual string C379 { get; private set; }
        public virtual string C380 { get; private set; }
        public virtual string C381 { get; private set; }
        public virtual string C382 { get; private set; }
        public virtual string C383 { get; private set; }
        public virtual string C384 { get; private set; }
        public virtual string C385 { get; private set; }
        public virtual string C386 { get; private set; }
        public virtual string C387 { get; private set; }
        public virtual string C388 { get; private set; }
        public virtual string C389 { get; private set; }
        public virtual string C390 { get; private set; }
        public virtual string C391 { get; private set; }
        public virtual string C392 { get; private set; }
        public virtual string C393 { get; private set; }
        public virtual string C394 { get; private set; }
        public virtual string C395 { get; private set; }
        public virtual string C396 { get; private set; }
        public virtual string C397 { get; private set; }
        public virtual string C398 { get; private set; }
        public virtual string C399 { get; private set; }
        public virtual string C400 { get; private set; }
        public virtual string C401 { get; private set; }
        public virtual string C402 { get; private set; }
        public virtual string C403 { get; private set; }
        public virtual string C404 { get; private set; }
        public virtual string C405 { get; private set; }
        public virtual string C406 { get; private set; }
        public virtual string C407 { get; private set; }
        public virtual string C408 { get; private set; }
        public virtual string C409 { get; private set; }
        public virtual string C410 { get; private set; }
        public virtual string C411 { get; private set; }
        public virtual string C412 { get; private set; }
        public virtual string C413 { get; private set; }
        public virtual string C414 { get; private set; }
        public virtual string C415 { get; private set; }
        public virtual string C416 { get; private set; }
        public virtual string C417 { get; private set; }
        public virtual string C418 { get; private set; }
        public virtual string C419 { get; private set; }
        public virtual string C420 { get; private set; }
        public virtual string C421 { get; private set; }
        public virtual string C422 { get; private set; }
        public virtual string C423 { get; private set; }
        public virtual string C424 { get; private set; }
        public virtual string C425 { get; private set; }
        public virtual string C426 { get; private set; }
        public virtual string C427 { get; private set; }
        public virtual string C428 { get; private set; }
        public virtual string C429 { get; private set; }
        public virtual string C430 { get; private set; }
        public virtual string C431 { get; private set; }
        public virtual string C432 { get; private set; }
        public virtual string C433 { get; private set; }
        public virtual string C434 { get; private set; }
        public virtual string C435 { get; private set; }
        public virtual string C436 { get; private set; }
        public virtual string C437 { get; private set; }
        public virtual string C438 { get; private set; }
        public virtual string C439 { get; private set; }
        public virtual string C440 { get; private set; }
        public virtual string C441 { get; private set; }
        public virtual string C442 { get; private set; }
        public virtual string C443 { get; private set; }
        public virtual string C444 { get; private set; }
        public virtual string C445 { get; private set; }
        public virtual string C446 { get; private set; }
        public virtual string C447 { get; private set; }
        public virtual string C448 { get; private set; }
        public virtual string C449 { get; private set; }
        public virtual string C450 { get; private set; }
        public virtual string C451 { get; private set; }
        public virtual string C452 { get; private set; }
        public virtual string C453 { get; private set; }
        public virtual string C454 { get; private set; }
        public virtual string C455 { get; private set; }
        public virtual string C456 { get; private set; }
        public virtual string C457 { get; private set; }
        public virtual string C458 { get; private set; }
        public virtual string C459 { get; private set; }
        public virtual string C460 { get; private set; }
        public virtual string C461 { get; private set; }
        public virtual string C462 { get; private set; }
        public virtual string C463 { get; private set; }
        public virtual string C464 { get; private set; }
        public virtual string C465 { get; private set; }
        public virtual string C466 { get; private set; }
        public virtual string C467 { get; private set; }
        public virtual string C468 { get; private set; }
        public virtual string C469 { get; private set; }
        public virtual string C470 { get; private set; }
        public virtual string C471 { get; private set; }
        public virtual string C472 { get; private set; }
        public virtual string C473 { get; private set; }
        public virtual string C474 { get; private set; }
        public virtual string C475 { get; private set; }
        public virtual string C476 { get; private set; }
        public virtual string C477 { get; private set; }
        public virtual string C478 { get; private set; }
        public virtual string C479 { get; private set; }
        public virtual string C480 { get; private set; }
        public virtual string C481 { get; private set; }
        public virtual string C482 { get; private set; }
        public virtual string C483 { get; private set; }
        public virtual string C484 { get; private set; }
        public virtual string C485 { get; private set; }
        public virtual string C486 { get; private set; }
        public virtual string C487 { get; private set; }
        public virtual string C488 { get; private set; }
        public virtual string C489 { get; private set; }
        public virtual string C490 { get; private set; }
        public virtual string C491 { get; private set; }
        public virtual string C492 { get; private set; }
        public virtual string C493 { get; private set; }
        public virtual string C494 { get; private set; }
        public virtual string C495 { get; private set; }
        public virtual string C496 { get; private set; }
        public virtual string C497 { get; private set; }
        public virtual string C498 { get; private set; }
        public virtual string C499 { get; private set; }
        /// <summary>
        /// C500 is the last column. The names run without gaps from C1 to C500, so a field name
        /// such as C501 has no matching property on this type.
        /// </summary>
        public virtual string C500 { get; private set; }



        #endregion
    }
}
