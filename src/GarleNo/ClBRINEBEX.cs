/*
 * Base record type carrying four audit columns, for the creation and modification date and user,
 * each mapped to a database column by its Column attribute. MngParametre inherits it, so these
 * columns belong to every parameter row it describes.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace GarleNo
    {
    public class ClBRINEBEX
        {
        // Date de création

        [Column("DT_MONITORING_CREATION")]
        [InsertIgnore]
        [UpdateIgnore]
        public DateTime AttMonitoringCreationDate { get; set; }

        // Auteur de la création
        [Column("USR_MONITORING_CREATION")]
        [UpdateIgnore]
        public String AttMonitoringCreationUtilisateur { get; set; }

        // Date modification
        [Column("DT_MONITORING_MODIFICATION")]
        public DateTime AttMonitoringModificationDate { get; set; }


        // Auteur modification
        [Column("USR_MONITORING_MODIFICATION")]
        public String AttMonitoringModificationUtilisateur { get; set; }
        }
    }
